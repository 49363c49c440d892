/*
 * Downloads a file over HTTP to a local path and then unpacks it. A partial file is resumed with a
 * Range request unless its path contains _txtpkg. .gz files are gunzipped to one output file, and
 * zip archives are extracted into a folder. The work runs as Unity coroutines on one component
 * attached to the AppMain object, and each coroutine yields once per buffer so frames keep running
 * while progress callbacks fire. FPointDownload hands off to UnGZ or UnZip, and these call the
 * completion callback and then delete the archive; all of them share the runFram counter that
 * throttles progress reports. A small Android section copies a bundled Resource.zip into
 * persistent storage through a Java helper class.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;
using System.Threading;
using ICSharpCode.SharpZipLib.Checksum;

public class DownLoadHelper : MonoBehaviour
{
    private static DownLoadHelper _instance = null;
    public enum IEError
    {
        IEError_None = 0,
        IEError_DownError,  //下载错误
        IEError_UnZipError, //解压错误
    }
    /// <summary>
    /// 1 &lt;&lt; 10 is 1024, so each read buffer is 1024 * 1024 = 1,048,576 bytes.
    /// </summary>
    public const int BUFF_SIZE = (1 << 10) * 1024;
    /// <summary>
    /// Buffer counter shared by every running download and unpack coroutine; it climbs to a limit
    /// and then resets, so progress is reported only every few reads.
    /// </summary>
    public int runFram;
    /// <summary>
    /// Advances each time the counter wraps while unpacking; UnZip uses its value modulo 3 to pick
    /// one of three closing messages.
    /// </summary>
    public int runIndex;
    /// <summary>
    /// With the default 2, FPointDownload reports after every third buffer (runFram goes 0, 1, 2,
    /// then resets), and UnGZ wraps on every second buffer because it compares against 2 / 2 = 1.
    /// </summary>
    public int updateFram = 2;
    public IEError iEErrorId;
    public bool isAndroidCompress = true;
    private bool isUnzipped = false;
    private string docPath;
    private const int Buffer = 2048;

    private float Percent = 0;

    /// <summary>  
    /// 单例  
    /// </summary>  
    /// <returns></returns>  
    public static DownLoadHelper GetInstance()
    {
        // Used when no instance registered itself in Awake: the component is added to the scene
        // object named AppMain, and AddComponent runs Awake, which sets the same instance.
        if (_instance == null)
            _instance = GameObject.Find("AppMain").AddComponent<DownLoadHelper>();
        return _instance;
    }

    public void StartDownload(string url, string saveFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null)
    {
        // The URL is rewritten by the client session before use, so the later .gz and .zip
        // extension checks run on the rewritten URL.
        url = Singleton<ClientSession>.Instance.FinalUrl(url);
        StartCoroutine(FPointDownload(url, saveFile, outFile, onCompleteCallback, onProgressCallback));
    }

    /// <summary>
    /// Coroutine that fetches url into saveFile and then unpacks to outFile according to the URL's
    /// extension; onCompleteCallback is invoked directly on the outcomes, so callers must pass one.
    /// </summary>
    public IEnumerator FPointDownload(string url, string saveFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null)
    {
        // A no-op delegate replaces a missing progress callback so later calls need no null
        // checks.
        onProgressCallback = onProgressCallback ?? delegate { };
        Stream responseStream = null;
        HttpWebRequest request = null;

        //计算下载文件的大小
        string sizeText = string.Empty;
        string percentText = string.Empty;

        long countLength = 0;//文件总大小

        //创建本地文件写入流
        FileStream fs =null;

        try
        {
            request = (HttpWebRequest)WebRequest.Create(url);

            //获取总下载大小
            HttpWebRequest sizeRequest = (HttpWebRequest)WebRequest.Create(url);
            // A separate request reads the full length first, because the main request may carry a
            // Range header, and its ContentLength would then be only the remaining bytes.
            countLength = sizeRequest.GetResponse().ContentLength;
            sizeRequest.Abort();
            sizeRequest = null;

            request.Timeout = 10000; //超时时间 

            long existingLength = 0; // 另一种是以上次下载的长度接着下载
            // Resumes only when a file already exists and its path does not contain _txtpkg;
            // otherwise the file is created from scratch.
            if (System.IO.File.Exists(saveFile) && !saveFile.Contains("_txtpkg"))
            {
                fs = System.IO.File.OpenWrite(saveFile);
                existingLength = fs.Length;

                // If the local file is already as long as the server's, nothing is fetched and the
                // file goes straight to unpacking; here anything not ending in .gz is treated as a
                // zip.
                if (countLength - existingLength <= 0)
                {
                    fs.Close();
                    request.Abort();
                    request = null;
                    if (url.EndsWith(".gz"))
                    {
                        StartCoroutine(UnGZ(saveFile, outFile, onCompleteCallback, onProgressCallback));
                    }
                    else
                    {
                        StartCoroutine(UnZip(saveFile, outFile, onCompleteCallback, onProgressCallback, true));
                    }

                    yield break;
                }

                // Writing continues after the existing bytes, and the server is asked for the
                // range from that offset; for example, a 300,000-byte partial file requests bytes
                // from 300000 and writes from position 300000.
                fs.Seek(existingLength, System.IO.SeekOrigin.Begin);
                if (existingLength > 0) request.AddRange((int)existingLength);
            }
            else
            {
                fs = new FileStream(saveFile, FileMode.Create);
            }
        }
        catch (Exception e1)
        {
            // Any failure while sizing or opening discards the local file and starts an empty one;
            // the exception text is kept only in a local.
            string rr = e1.ToString();
            if (System.IO.File.Exists(saveFile))
            {
                System.IO.File.Delete(saveFile);
            }
            fs = new FileStream(saveFile, FileMode.Create);
        }

        //获取响应流
        try
        {
            // Connection and timeout failures surface here; the local file is closed but left on
            // disk, so a later call can resume from it.
            responseStream = request.GetResponse().GetResponseStream();
        }
        catch (Exception e)
        {
            Debug.Log("Exception url="+url+" e=" + e.ToString());
            fs.Close();
            onCompleteCallback(false);
            yield break;
        }

        int len = DownLoadHelper.BUFF_SIZE;
        byte[] readBuffer = new byte[len];

        int nReadSize = 0;
        // The first read happens before the loop so that a zero-byte read, which marks the end of
        // the stream, ends the loop at once.
        nReadSize = responseStream.Read(readBuffer, 0, len);

        decimal downPercent = 0;//百分比
        bool downloadFailed = false;
        // Each pass writes the previous buffer, reads the next one and yields a frame, so at most
        // one buffer is read per frame.
        while (nReadSize > 0)
        {
            try
            {
                fs.Write(readBuffer, 0, nReadSize);
                nReadSize = responseStream.Read(readBuffer, 0, len);

                if (runFram == updateFram)
                {
                    runFram = 0;
                    // The percentage uses bytes on disk, including any resumed prefix; for
                    // example, 524,288 of 2,097,152 bytes gives 25.00, and 0.25 is passed as the
                    // fraction.
                    downPercent = Math.Round(Convert.ToDecimal(Convert.ToDouble(fs.Length) / Convert.ToDouble(countLength) * 100), 2);
                    sizeText = "已下载:" + fs.Length / 1024 + "kb /" + countLength / 1024 + "kb";
                    percentText = "下载进度:" + downPercent.ToString() + "%";
                    onProgressCallback(sizeText + percentText, 1f * fs.Length / countLength);
                }
                else
                {
                    runFram++;
                }
            }
            catch (Exception exception)
            {
                string s = exception.ToString();
                onCompleteCallback(false);
                downloadFailed = true;
            }
            // After a read or write error, failure has been reported once; the streams are closed
            // and the coroutine ends without unpacking.
            if (downloadFailed)
            {
                responseStream.Close();
                fs.Close();
                yield break;
            }
            yield return false;
        }

        responseStream.Close();
        fs.Close();
        request.Abort();
        request = null;

        // The counter is reset so the unpack step starts its throttling from zero.
        runFram = 0;

        // Only .gz and .zip URLs are unpacked; any other file is reported complete exactly as
        // downloaded.
        if (url.EndsWith(".gz"))
        {
            StartCoroutine(UnGZ(saveFile, outFile, onCompleteCallback, onProgressCallback));
        }
        else if (url.EndsWith(".zip"))
        {
            onProgressCallback("下载完成，准备解压", 1);

            StartCoroutine(UnZip(saveFile, outFile, onCompleteCallback, onProgressCallback, true));
        }
        else
        {
            onCompleteCallback(true);
            onProgressCallback("下载完成", 1f);
        }

        Refresh();
    }

    /// <summary>
    /// Coroutine that gunzips ZipFile into the single file outFile; File.Create does not create
    /// folders, so the output folder must already exist. It reports success and deletes the
    /// archive, or on a read error deletes both files and reports failure.
    /// </summary>
    public IEnumerator UnGZ(string ZipFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null)
    {
        onProgressCallback = onProgressCallback ?? delegate { };
        string strZipPath = ZipFile;
        int size = BUFF_SIZE;
        byte[] data = new byte[BUFF_SIZE];
        bool unpackFailed = false;

        using (
            GZipInputStream gzipStream =
                new GZipInputStream(System.IO.File.OpenRead(strZipPath)))
        {
            using (FileStream streamWriter = File.Create(outFile))
            {
                while (true)
                {
                    // Throttles against half of updateFram; runIndex, shared with UnZip, advances
                    // on each wrap.
                    if (runFram == updateFram / 2)
                    {
                        runFram = 0;
                        runIndex++;
                    }
                    else
                    {
                        runFram++;
                    }
                    try
                    {
                        size = gzipStream.Read(data, 0, data.Length);
                    }
                    catch(Exception e)
                    {
                        // Both the archive and the partial output are deleted, so the next
                        // download starts fresh instead of resuming from bad data.
                        if (File.Exists(strZipPath))
                        {
                            File.Delete(strZipPath);
                        }
                        if (File.Exists(outFile))
                        {
                            File.Delete(outFile);
                        }
                        Debug.LogException(e);
                        onProgressCallback("解压错误", 1f);
                        onCompleteCallback(false);
                        unpackFailed = true;
                        break;
                    }
                    if (size > 0)
                    {
                        // The yield comes before the write, so this read's bytes stay in the
                        // buffer across the frame, and the next Read runs only after they are
                        // written.
                        yield return false;
                        streamWriter.Write(data, 0, size);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // Failure was already reported, so the success callback and the archive deletion below
        // must be skipped.
        if (unpackFailed)
        {
            yield break;
        }

        // Success is reported before the archive is deleted.
        onCompleteCallback(true);

        if (File.Exists(strZipPath)) { File.Delete(strZipPath); }

        Refresh();
    }

    /// <summary>
    /// Starts UnZip from code that is not itself a coroutine; isUnZipOverRelease decides whether
    /// the zip is deleted after extraction.
    /// </summary>
    public void StartUnZip(string ZipFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null, bool isUnZipOverRelease = true)
    {
        Debug.Log("StartUnZip ZipFile==  " + ZipFile + "    outFile  =" + outFile);
        StartCoroutine(UnZip(ZipFile, outFile, onCompleteCallback, onProgressCallback, isUnZipOverRelease));
    }

    /// <summary>
    /// Coroutine that extracts each entry of ZipFile under the folder outFile, writing one buffer
    /// per frame and measuring progress by entry count rather than bytes.
    /// </summary>
    public IEnumerator UnZip(string ZipFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null, bool isUnZipOverRelease = true)
    {
        onProgressCallback = onProgressCallback ?? delegate { };
        string strZipPath = ZipFile;
        string strUnZipPath = outFile;
        // The target folder is created first, even when the zip turns out to be missing.
        if (!Directory.Exists(strUnZipPath))
        {
            Directory.CreateDirectory(strUnZipPath);
        }

        if (!File.Exists(strZipPath))
        {
            Debug.LogError("解压失败 不存在文件" + ZipFile);
            onCompleteCallback(false);
            yield break;
        }

        // A separate pass counts the entries, and this count is the progress denominator; for
        // example, entry 3 of 12 reports (int)(300f / 12) = 25%.
        int decompressedFileSize = GetDecompressedFileSize(strZipPath, string.Empty);
        int currDecompressedSize = 0;

        int size = BUFF_SIZE;
        byte[] data = new byte[BUFF_SIZE];
        if (strZipPath.Length < 1)
        {
            Debug.Log("Usage UnzipFile NameOfFile");
            yield break;
        }
        if (!File.Exists(strZipPath))
        {
            Debug.Log("Cannot find file " + strZipPath);
            yield break;
        }

        // Adds a trailing slash so entry names can be appended directly; for example, .../ResTxt
        // becomes .../ResTxt/.
        if (strUnZipPath.LastIndexOf('/') != strUnZipPath.Length - 1) { strUnZipPath += "/"; }
        using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(strZipPath)))
        {
            bool checkBaseDir = false;
            ZipEntry theEntry;

            while ((theEntry = zipStream.GetNextEntry()) != null)
            {
                currDecompressedSize++;
                string process = string.Empty;
                // Extracting either of these lua package entries sets a flag on UpdateManager.
                if (theEntry.Name.Contains("lua_message_luapkg") || theEntry.Name.Contains("lua_uilogic_luapkg"))
                {
                    UpdateManager.isLoadedLua = true;
                }
                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);

                if (!checkBaseDir)
                {
                    checkBaseDir = true;
                    if (!Directory.Exists(strUnZipPath))
                    {
                        Directory.CreateDirectory(strUnZipPath);
                    }
                }

                // An entry whose resolved path leaves the target folder, such as a name containing
                // ../, is logged and skipped.
                if (!IsWithinFolder(strUnZipPath, strUnZipPath + theEntry.Name))
                {
                    Debug.LogError("UnZip skip entry " + theEntry.Name);
                    continue;
                }

                // Folders are created for directory entries and for files in subfolders before
                // anything is written there.
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(strUnZipPath + directoryName);
                }

                // An entry name ending in a separator has an empty file name and stands only for a
                // directory, so no file is written for it.
                if (fileName != String.Empty)
                {
                    using (FileStream streamWriter = File.Create(strUnZipPath + theEntry.Name))
                    {
                        while (true)
                        {
                            if (runFram == updateFram)
                            {
                                runFram = 0;
                                runIndex++;
                                // Progress stays at the same value while one large entry is
                                // written, because it only counts entries.
                                int step = (int)(currDecompressedSize * 100f / decompressedFileSize);
                                process = "正在解压机密文档..." + step + "%";
                                onProgressCallback(process, 1f * currDecompressedSize / decompressedFileSize);
                            }
                            else
                            {
                                runFram++;
                            }
                            size = zipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                yield return false;
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        // The closing message is chosen by runIndex modulo 3; for example, 7 % 3 = 1 picks the
        // second.
        if (runIndex % 3 == 0)
        {
            onProgressCallback("正在计算狙击弹道", 1);
        }
        else if (runIndex % 3 == 1)
        {
            onProgressCallback("正在擦拭手里剑", 1);
        }
        else
        {
            onProgressCallback("正在起草杀手契约书", 1);
        }
        onCompleteCallback(true);

        // The archive is removed only when isUnZipOverRelease is true; both calls from
        // FPointDownload pass true.
        if (File.Exists(strZipPath) && isUnZipOverRelease)
        {
            File.Delete(strZipPath);
        }

        Refresh();
    }

    private void Refresh()
    {
    }

    /// <summary>
    /// Resolves both paths to absolute form and checks an ordinal prefix; the separator appended to
    /// root stops a sibling such as /data/ResTxt2 from matching /data/ResTxt.
    /// </summary>
    private static bool IsWithinFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }


    /// <summary>
    /// Returns the entry count of the zip, or 0 for a null or empty path; directoryPath is not
    /// read. A read error partway through is logged and the count reached so far is returned.
    /// </summary>
    public static int GetDecompressedFileSize(string zipPath, string directoryPath)
    {
        int count = 0;

        if (!string.IsNullOrEmpty(zipPath))
        {
            ZipEntry currentFileEntry;
            ZipInputStream inputStream = new ZipInputStream(File.OpenRead(zipPath));
            if (inputStream == null)
            {
                return 0;
            }

            try
            {
                while ((currentFileEntry = inputStream.GetNextEntry()) != null)
                {
                    count++;
                }
            }
            catch (Exception exe)
            {
                Debug.LogError(exe);
            }

            inputStream.Close();
        }

        return count;
    }
    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    #region  Android 工具方法
    /// <summary>
    /// Java helper class, set only by OnInitAndroid; the percent getter and the copy call use it.
    /// </summary>
    AndroidJavaClass jc;
    void OnInitAndroid()
    {
        Debug.Log("OnInitAndroid ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        jc = new AndroidJavaClass("com.kill.tool.AssetCopy");
    }

    /// <summary>
    /// 解压结束也就是拷贝文件的进度
    /// </summary>
    public float mStaPercentAndroid
    {
        // Setting only stores the value; the next read replaces it.
        set
        {
            Percent = value;
        }
        get
        {
            // Each read queries the Java side and caches the result in Percent.
            Percent = jc.CallStatic<float>("GetPercent");
            return Percent;
        }
    }
   

    //压缩资源解压完成
    public void startUnZip(string data)
    {
        // The data argument is ignored; this only triggers UpdateManager's resource unzip with
        // false.
        Singleton<UpdateManager>.Instance.UnZipResource(false);
    }

    public void DoAndroidPreDeCompression()
    {
        OnInitAndroid();

        Debug.Log("DoAndroidPreDeCompression in");

        // Makes sure the folder for the target path exists, then the Java helper copies the
        // bundled Resource.zip there; the bool it returns is discarded.
        FileUtils.ensureFolder(Application.persistentDataPath + "/android/Resource.zip");
        jc.CallStatic<bool>("copyFile", "Resource.zip", Application.persistentDataPath + "/android/Resource.zip");

        Debug.Log("DoAndroidPreDeCompression end");
    }

    #endregion
}
