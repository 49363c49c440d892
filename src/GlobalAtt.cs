/*
 * Singleton array of global attribute values indexed by EAttID; Reset swaps in a zeroed array.
 */
using UnityEngine;


public class GlobalAtt : Singleton<GlobalAtt>{
    public int[] GAtt = new int[(int)EAttID.EAID_max];
    public GlobalAtt()
    {
    }

    public void Reset()
    {
        GAtt = new int[(int)EAttID.EAID_max];
    }

    public int GetGlobalAtt(EAttID type)
    {
        return GAtt[(int)type];
    }
}
