/*
 * Holds a card ID and its count, which starts at 1 when created by ID, and saves or loads both as
 * two Int32 values.
 */
using System.IO;
using UnityEngine;

public class CardData
{
    public int CardID;

    public int num;

    public CardData(int id)
    {
        CardID = id;
        num = 1;
    }

    public CardData()
    {
    }

    void init()
    {
    }

    public void Save(BinaryWriter w)
    {
        w.Write(CardID);
        w.Write(num);
    }

    public void Load(BinaryReader r)
    {
        CardID = r.ReadInt32();
        num = r.ReadInt32();
        init();
    }

}
