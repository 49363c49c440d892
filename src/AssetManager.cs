/*
 * Load requests wait in a queue until Update finishes them. Each request holds the same
 * AssetLoadRet object as the resource's entry in ResourceManager. That is how a release made
 * before the frame's Update can stop the request's callbacks.
 */
using System.Collections.Generic;

/// <summary>
/// 资源加载队列: ResourceManager.CreateResource 排进来的加载, 由 MainGame.Update 每帧调用的 Update 完成并回调.
/// </summary>
public class AssetManager : Singleton<AssetManager>
{
    private class LoadRequest
    {
        /// <summary>
        /// This is the resource's shared ret object. A ReleaseResource before this request runs
        /// sets it to Delete, and the request then skips its callbacks.
        /// </summary>
        public AssetLoadRet ret;
        public AssetLoadFinish callback;
        public object param;
        public AssetLoadProgress progress;
    }

    private Queue<LoadRequest> m_Requests = new Queue<LoadRequest>();

    internal void AddLoad(AssetLoadRet ret, AssetLoadFinish callback, object param, AssetLoadProgress progress)
    {
        LoadRequest req = new LoadRequest();
        req.ret = ret;
        req.callback = callback;
        req.param = param;
        req.progress = progress;
        m_Requests.Enqueue(req);
    }

    /// <summary>
    /// 完成本帧之前排队的加载; 回调里新排的加载留到下一帧. 已释放的资源不再回调.
    /// </summary>
    public void Update()
    {
        // Update counts the queue once, before the loop. With 3 queued and a callback that adds 1,
        // only 3 are dequeued now and the new one waits.
        int count = m_Requests.Count;
        while (count-- > 0)
        {
            LoadRequest req = m_Requests.Dequeue();
            // FinishLoad does nothing once the ret has left Start, for example after a GetResource
            // or an earlier request for the same name. An Error status still reaches the
            // callbacks.
            Singleton<ResourceManager>.Instance.FinishLoad(req.ret);
            if (req.ret.status == ELoadStatus.Delete)
            {
                continue;
            }
            if (req.progress != null)
            {
                req.progress(req.ret.id, req.param, 1f);
            }
            if (req.callback != null)
            {
                req.callback(req.ret.id, req.param);
            }
        }
    }
}
