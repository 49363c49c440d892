/// <summary>
/// 客户端会话.
/// </summary>
public class ClientSession : Singleton<ClientSession>
{
    /// <summary>
    /// 下载用的最终地址: 没有服务器改写规则, 原样返回.
    /// </summary>
    public string FinalUrl(string url)
    {
        return url;
    }
}
