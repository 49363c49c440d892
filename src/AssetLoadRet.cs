/// <summary>
/// Asset load ret.资源加载返回数据
/// </summary>
public class AssetLoadRet
{
	/// <summary>
	/// The identifier.资源标识
	/// </summary>
	public int id;

	/// <summary>
	/// The status.资源加载状态
	/// </summary>
	public ELoadStatus status;

	public string name;

	/// <summary>
	/// Fields keep their defaults until a loader assigns them.
	/// </summary>
	public AssetLoadRet()
	{
	}
}
