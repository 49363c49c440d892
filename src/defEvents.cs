/*
 * Enums for head text colour kinds, gender and camera shake modes; AddHp, UNKNOW and WorldXYZ are
 * each the zero value.
 */
using UnityEngine;
//头顶类型
public enum HeadTextColorType
{
    AddHp,
    AddRage,        
    DecHp,          
    DecRage,        
    Miss,           
    DeBuff,         
    IncBuff,        
    Gold,
    Mianyi,
}

//性别
public enum Gender
{
    UNKNOW,      //未知
    MALE,       //男
    FEMALE,     //女
}

public enum ShakeCameraType
{
    WorldXYZ,
    RoleFront,
    RoleUpDown,
    RoleRandom,
    FaceToRole,
}
