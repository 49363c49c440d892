/*
 * Protobuf message IDs; each ProtoEnum attribute repeats its member's name and number, and every
 * number is set explicitly, so moving a member doesn't change it.
 */
namespace Proto
{
    [ProtoBuf.ProtoContract(Name = "MsgID")]
    public enum MsgID
    {
        /// <summary>
        /// Values 1 to 3 are C2C entries, below C2S_Min at 50.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "C2C_Connect", Value = 1)]
        C2C_Connect = 1,
        [ProtoBuf.ProtoEnum(Name = "C2C_Disconnect", Value = 2)]
        C2C_Disconnect = 2,
        [ProtoBuf.ProtoEnum(Name = "C2C_HttpData", Value = 3)]
        C2C_HttpData = 3,
        [ProtoBuf.ProtoEnum(Name = "C2S_Min", Value = 50)]
        C2S_Min = 50,
        [ProtoBuf.ProtoEnum(Name = "S2C_Code", Value = 51)]
        S2C_Code = 51,
        /// <summary>
        /// From 101 on, each C2S request is followed by its S2C reply one higher; S2C_KickPlayer at
        /// 107 has no request, so the later pairs start on even numbers.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "C2S_EnterGame", Value = 101)]
        C2S_EnterGame = 101,
        [ProtoBuf.ProtoEnum(Name = "S2C_EnterGame", Value = 102)]
        S2C_EnterGame = 102,
        [ProtoBuf.ProtoEnum(Name = "C2S_CreatePlayer", Value = 103)]
        C2S_CreatePlayer = 103,
        [ProtoBuf.ProtoEnum(Name = "S2C_CreatePlayer", Value = 104)]
        S2C_CreatePlayer = 104,
        [ProtoBuf.ProtoEnum(Name = "C2S_GetPlayerData", Value = 105)]
        C2S_GetPlayerData = 105,
        [ProtoBuf.ProtoEnum(Name = "S2C_GetPlayerData", Value = 106)]
        S2C_GetPlayerData = 106,
        [ProtoBuf.ProtoEnum(Name = "S2C_KickPlayer", Value = 107)]
        S2C_KickPlayer = 107,
        [ProtoBuf.ProtoEnum(Name = "C2S_HeartBeat", Value = 108)]
        C2S_HeartBeat = 108,
        [ProtoBuf.ProtoEnum(Name = "S2C_HeartBeat", Value = 109)]
        S2C_HeartBeat = 109,
        [ProtoBuf.ProtoEnum(Name = "C2S_GetPayId", Value = 110)]
        C2S_GetPayId = 110,
        [ProtoBuf.ProtoEnum(Name = "S2C_GetPayId", Value = 111)]
        S2C_GetPayId = 111,
    }
}
