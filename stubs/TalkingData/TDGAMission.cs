// Stand-in for the TalkingData Game Analytics SDK's TDGAMission class: calls are recorded and logged
// through TalkingDataGA; nothing is sent.
public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("TDGAMission.OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("TDGAMission.OnCompleted", missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Record("TDGAMission.OnFailed", missionId, cause);
    }
}
