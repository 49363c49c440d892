/*
 * Each resource name maps to one ResourceInfo, and its AssetLoadRet is shared with every queued
 * AssetManager request for that name. CreateResource and GetResource both create the entry in
 * Start state. FinishLoad, reached from GetResource or AssetManager.Update, loads the asset once,
 * using FilePath for the path and asset type. ReleaseResource marks the shared ret Delete, so
 * queued requests skip their callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理: 按资源名(带 _uipkg、_effectpkg 等后缀)从 Resources 加载并缓存, 引用计数释放.
/// CreateResource 的加载由 AssetManager.Update 在下一帧完成并回调.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    private class ResourceInfo
    {
        /// <summary>
        /// The id is unique per entry. A name that is released and created again gets a new id.
        /// </summary>
        public AssetLoadRet ret = new AssetLoadRet();
        public Object obj;
        /// <summary>
        /// Only CreateResource adds to this count. An entry made by GetResource alone stays cached
        /// with a count of 0.
        /// </summary>
        public int refCount;
    }

    private Dictionary<string, ResourceInfo> m_Resources = new Dictionary<string, ResourceInfo>();
    /// <summary>
    /// Ids start at 1 and only grow.
    /// </summary>
    private int m_NextId = 1;

    /// <summary>
    /// 开始加载; 完成后(下一帧)调用 progress(resid, param, 1) 和 callback(resid, param), 两者都可为空.
    /// 每次调用加一次引用, 对应一次 ReleaseResource.
    /// </summary>
    public void CreateResource(string name, AssetLoadFinish callback, object param = null, AssetLoadProgress progress = null)
    {
        ResourceInfo info = GetInfo(name);
        info.refCount++;
        Singleton<AssetManager>.Instance.AddLoad(info.ret, callback, param, progress);
    }

    /// <summary>
    /// 返回已加载的资源; 还没加载完的当场同步加载. 资源不存在或名字为空(已释放的声音槽)时返回 null.
    /// </summary>
    public Object GetResource(string name)
    {
        if (name == null)
        {
            return null;
        }
        ResourceInfo info = GetInfo(name);
        // If the entry is still in Start, the load happens here, synchronously. A request already
        // queued for it then finds Finish and only runs its callbacks.
        FinishLoad(info.ret);
        return info.obj;
    }

    /// <summary>
    /// 减一次引用, 引用为 0 时丢掉缓存; 还在排队的加载不再回调.
    /// </summary>
    public void ReleaseResource(string name)
    {
        ResourceInfo info;
        if (name == null || !m_Resources.TryGetValue(name, out info))
        {
            return;
        }
        info.refCount--;
        // The check is <= 0 rather than == 0. An entry that only GetResource made (count 0) is
        // then still removed by one release.
        if (info.refCount <= 0)
        {
            // Delete is set on the shared object before the entry is removed. Requests queued
            // earlier still hold this object and will see it.
            info.ret.status = ELoadStatus.Delete;
            info.obj = null;
            m_Resources.Remove(name);
        }
    }

    /// <summary>
    /// 还在 Start 状态的资源从 Resources 加载, 状态变为 Finish 或 Error.
    /// </summary>
    internal void FinishLoad(AssetLoadRet ret)
    {
        // Finish, Error and Delete all return here. A failed load is not tried again until the
        // entry is released and created anew.
        if (ret.status != ELoadStatus.Start)
        {
            return;
        }
        // A Start status means the entry is still present, because a release sets Delete before it
        // removes the entry.
        ResourceInfo info = m_Resources[ret.name];
        string path = FilePath.GetResourcePath(ret.name);
        info.obj = LoadAsset(FilePath.GetAssetType(ret.name), path);
        if (info.obj != null)
        {
            ret.status = ELoadStatus.Finish;
        }
        else
        {
            ret.status = ELoadStatus.Error;
            Debug.LogError("ResourceManager load failed name=" + ret.name + " path=" + path);
        }
    }

    private ResourceInfo GetInfo(string name)
    {
        ResourceInfo info;
        if (!m_Resources.TryGetValue(name, out info))
        {
            info = new ResourceInfo();
            info.ret.id = m_NextId++;
            info.ret.name = name;
            info.ret.status = ELoadStatus.Start;
            m_Resources.Add(name, info);
        }
        return info;
    }

    private static Object LoadAsset(EAssetType type, string path)
    {
        switch (type)
        {
        case EAssetType.UI:
        case EAssetType.Effect:
        case EAssetType.Model:
        case EAssetType.Animation:
        case EAssetType.Scene:
            return Resources.Load<GameObject>(path);
        case EAssetType.Music:
        case EAssetType.Sound:
            return Resources.Load<AudioClip>(path);
        case EAssetType.Icon:
        case EAssetType.Texture:
            return Resources.Load<Texture>(path);
        default:
            // Any other asset type is loaded untyped, as a plain Object.
            return Resources.Load(path);
        }
    }
}
