// Stand-in for the TalkingData Game Analytics SDK's TDGAAccount class: calls are recorded and logged
// through TalkingDataGA; nothing is sent.
public class TDGAAccount
{
    private readonly string m_AccountId;

    private TDGAAccount(string accountId)
    {
        m_AccountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccountName", m_AccountId, accountName);
    }

    public void SetGameServer(string gameServer)
    {
        TalkingDataGA.Record("TDGAAccount.SetGameServer", m_AccountId, gameServer);
    }

    public void SetLevel(int level)
    {
        TalkingDataGA.Record("TDGAAccount.SetLevel", m_AccountId, level);
    }
}
