using UnityEngine;

/// <summary>
/// 资源更新: 解压安卓包里拷贝出来的 Resource.zip.
/// </summary>
public class UpdateManager : Singleton<UpdateManager>
{
    // 解压时发现 lua 包就置为 true (DownLoadHelper.UnZip)
    public static bool isLoadedLua = false;

    /// <summary>
    /// 把数据文件夹里的 Resource.zip 解压到数据文件夹; isReleaseZip 为 true 时解压完删除 zip.
    /// </summary>
    public void UnZipResource(bool isReleaseZip)
    {
        string zipFile = FilePath.GetDataFilePath("Resource.zip");
        string outFolder = FilePath.GetDataFilePath(string.Empty);
        DownLoadHelper.GetInstance().StartUnZip(zipFile, outFolder,
            (ok) =>
            {
                Debug.Log("UnZipResource " + (ok ? "finish " : "failed ") + zipFile);
            },
            (info, progress) =>
            {
                Debug.Log(info);
            },
            isReleaseZip);
    }
}
