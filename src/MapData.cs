/*
 * Singleton with the current map id, map config id and eight progress counters. Save and Load
 * write and read them in one fixed order inside a stream owned by the caller.
 */
using System.IO;
using UnityEngine;

public class MapData : Singleton<MapData>
{
    public int mapConfigID = 0;
    public int mapID = 1;
    public int[] mapProgress = new int[8];

    public void ReInit()
    {
        // Replaces the array with a new all-zero one rather than clearing it in place.
        mapProgress = new int[8];
    }
    public void Save(BinaryWriter w)
    {
        w.Write(mapID);
        w.Write(mapConfigID);
        for (int i = 0; i < 8; i++)
            w.Write(mapProgress[i]);
		
    }
    public void Load(BinaryReader r)
    {
        mapID = r.ReadInt32();
        mapConfigID = r.ReadInt32();
        for (int i = 0; i < 8; i++)
            mapProgress[i] = r.ReadInt32();
    }
}
