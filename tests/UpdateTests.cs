/*
 * Tests the data-table update, resumable downloads and the Android resource unpack. FileServer
 * serves an in-memory map of files from a background thread and records each request. Errors
 * collects error-level log lines while it is not disposed. Each test starts the shared game,
 * points UpdataDataManger or DownLoadHelper at the server or at streaming assets, and runs frames.
 * It then checks the files in the data folder, the requests made and the errors logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class UpdateTests
{
    // Serves Files on 127.0.0.1 (a free port) with Range support, and logs "path[ range]" per request.
    sealed class FileServer : IDisposable
    {
        /// <summary>
        /// Keys are request paths without the leading slash, such as "part.bin".
        /// </summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>
        /// One entry per request; a ranged request logs as "part.bin bytes=1000-".
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        public readonly string Url;
        readonly HttpListener listener = new HttpListener();

        public FileServer()
        {
            // Binding to port 0 lets the OS choose a free port, which is read and released before
            // HttpListener claims it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext c;
                // GetContext throws once Dispose closes the listener, which ends this loop and the
                // thread.
                try { c = listener.GetContext(); } catch { return; }
                try
                {
                    string path = c.Request.Url.AbsolutePath.TrimStart('/');
                    string range = c.Request.Headers["Range"];
                    lock (Requests) Requests.Add(path + (range != null ? " " + range : ""));
                    byte[] data;
                    if (!Files.TryGetValue(path, out data))
                    {
                        c.Response.StatusCode = 404;
                    }
                    else
                    {
                        // Only the open-ended form is read: "bytes=1000-" becomes "1000-" after
                        // Substring(6), then 1000 after TrimEnd.
                        int from = range != null ? int.Parse(range.Substring(6).TrimEnd('-')) : 0;
                        // A request from byte 0 keeps status 200; a later start answers 206 with
                        // only the rest of the file.
                        if (from > 0) c.Response.StatusCode = 206;
                        c.Response.ContentLength64 = data.Length - from;
                        c.Response.OutputStream.Write(data, from, data.Length - from);
                    }
                    c.Response.Close();
                }
                catch { }
            }
        }

        public void Dispose() { listener.Close(); }
    }

    static byte[] Bytes(string s) { return Encoding.UTF8.GetBytes(s); }

    // The errors and exceptions logged while it is not disposed.
    sealed class Errors : List<string>, IDisposable
    {
        public Errors() { Application.logMessageReceived += OnLog; }
        /// <summary>
        /// Log and Warning are dropped, so only errors, asserts and exceptions are collected.
        /// </summary>
        void OnLog(string text, string stack, LogType type) { if (type != LogType.Log && type != LogType.Warning) Add(text); }
        public void Dispose() { Application.logMessageReceived -= OnLog; }
    }

    [Fact]
    public void DataUpdateFetchesNewAndChangedTablesAndKeepsTheLocalList()
    {
        TestEnv.StartGame();
        string dir = FilePath.GetDataFilePath("ResTxt/");
        string localList = dir + "md5_list.txt";
        // Removing the folder first makes the run start with no local list and no downloaded
        // tables.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        string url;
        using (Errors errors = new Errors())
        try
        {
            using (FileServer server = new FileServer())
            {
                url = server.Url;
                MemoryStream gz = new MemoryStream();
                // The gzip bytes are taken only after the GZipStream is disposed, which writes out
                // the remaining compressed data.
                using (GZipStream z = new GZipStream(gz, CompressionMode.Compress)) z.Write(Bytes("[{\"Id\": 7}]"));
                // The list holds name:hash entries joined by '#'. The .gz entry is expected to be
                // stored unpacked, under its name without ".gz".
                server.Files["md5_list.txt"] = Bytes("MonsterConfig.bytes:m1#ItemConfig.bytes:i1#SceneConfig.bytes.gz:s1#");
                server.Files["MonsterConfig.bytes"] = Bytes("[{\"Id\": 1, \"Name\": \"new\"}]");
                server.Files["ItemConfig.bytes"] = Bytes("[]");
                server.Files["SceneConfig.bytes.gz"] = gz.ToArray();
                UpdataDataManger.Instance.StartCheckDataUpdate(server.Url);
                TestEnv.Run(1f);

                Assert.Empty(errors);
                // The local list is written as the server's list without its trailing '#'.
                Assert.Equal("MonsterConfig.bytes:m1#ItemConfig.bytes:i1#SceneConfig.bytes.gz:s1", File.ReadAllText(localList));
                Assert.Equal("[{\"Id\": 7}]", File.ReadAllText(dir + "SceneConfig.bytes"));
                Assert.False(File.Exists(dir + "SceneConfig.bytes.gz"));
                // DataManager reads the downloaded table before the bundled one.
                MethodInfo load = typeof(DataManager).GetMethod("LoadTable", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(typeof(MonsterConfig));
                List<MonsterConfig> monsters = (List<MonsterConfig>)load.Invoke(DataManager.Instance, new object[] { ETXT_NAME.MonsterConfig });
                Assert.Equal("new", Assert.Single(monsters).Name);
                // The update must leave a single DownLoadHelper component on AppMain.
                Assert.Single(GameObject.Find("AppMain").GetComponents<DownLoadHelper>());

                // Next time: only the changed table; an unknown table is skipped; a missing file
                // stops the run and stays marked unfinished.
                server.Files["md5_list.txt"] = Bytes("MonsterConfig.bytes:m2#ItemConfig.bytes:i1#Unknown.bytes:u1#HeroConfig.bytes:h1");
                server.Files["MonsterConfig.bytes"] = Bytes("[]");
                // Cleared so the set below holds only this run's requests.
                server.Requests.Clear();
                UpdataDataManger.Instance.StartCheckDataUpdate(server.Url);
                TestEnv.Run(1f);

                // ItemConfig keeps hash i1 and is not fetched, and Unknown is never requested.
                // HeroConfig is requested but answers 404.
                Assert.Equal(new[] { "HeroConfig.bytes", "MonsterConfig.bytes", "md5_list.txt" }, new SortedSet<string>(server.Requests, StringComparer.Ordinal));
                Assert.Equal("[]", File.ReadAllText(dir + "MonsterConfig.bytes"));
                // The SceneConfig entry is kept although the new list lacks it. HeroConfig is
                // added with a value other than the server's h1.
                Assert.Equal("MonsterConfig.bytes:m2#ItemConfig.bytes:i1#SceneConfig.bytes.gz:s1#HeroConfig.bytes:12121211", File.ReadAllText(localList));
                Assert.Contains(errors, e => e.StartsWith("DownLoadData   error"));
            }
            // Server gone: nothing changes.
            errors.Clear();
            string before = File.ReadAllText(localList);
            UpdataDataManger.Instance.StartCheckDataUpdate(url);
            // With no server the check logs its http error at once, without any frames being run.
            Assert.Contains(errors, e => e.Contains("httperror"));
            Assert.Equal(before, File.ReadAllText(localList));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void DownloadResumesWhereThePartialFileEnds()
    {
        TestEnv.StartGame();
        // 3 << 20 is 3 MiB.
        byte[] data = new byte[3 << 20];    // over two reads, so progress is reported
        // A fixed seed gives the same content on every run.
        new System.Random(1).NextBytes(data);
        string save = FilePath.GetDataFilePath("part.bin");
        // The first 1000 bytes are already on disk, so the helper must ask for "bytes=1000-".
        File.WriteAllBytes(save, data[..1000]);
        bool? done = null;
        string url;
        using (FileServer server = new FileServer())
        {
            url = server.Url + "/part.bin";
            server.Files["part.bin"] = data;
            // No progress callback: it is optional.
            DownLoadHelper.GetInstance().StartDownload(url, save, save, ok => done = ok);
            // Up to 1000 frames, stopping as soon as the callback sets done.
            for (int i = 0; i < 1000 && done == null; i++) PlayerLoop.RunFrame();
            Assert.Contains("part.bin bytes=1000-", server.Requests);
        }
        Assert.True(done);
        Assert.Equal(data, File.ReadAllBytes(save));
        // Server gone: the download fails and lets go of the file.
        DownLoadHelper.GetInstance().StartDownload(url, save, save, ok => done = ok);
        // No frames are run here, so the failure must be reported from within StartDownload.
        Assert.False(done);
        // Opening with FileShare.None succeeds only if no other handle still holds the file.
        using (new FileStream(save, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        File.Delete(save);
    }

    [Fact]
    public void AndroidResourceZipIsCopiedFromStreamingAssetsAndUnpackedInsideTheDataFolder()
    {
        TestEnv.StartGame();
        DownLoadHelper helper = DownLoadHelper.GetInstance();
        string zip = FilePath.GetDataFilePath("Resource.zip");
        // Deleted so no copied zip exists for the first unpack.
        File.Delete(zip);
        using Errors errors = new Errors();
        // Nothing copied yet: the unpack fails with a message, not an exception.
        helper.startUnZip("");
        TestEnv.Run(0.2f);
        // The missing zip must be the only error logged.
        Assert.Equal(new[] { "解压失败 不存在文件" + zip }, errors);

        string asset = Path.Combine(Application.streamingAssetsPath, "Resource.zip");
        Directory.CreateDirectory(Application.streamingAssetsPath);
        using (ZipArchive archive = ZipFile.Open(asset, ZipArchiveMode.Create))
        {
            // The third entry's "../" points out of the unpack folder.
            foreach (string name in new[] { "ztest/a.txt", "ztest/lua_message_luapkg.txt", "../ztest_evil.txt" })
                using (StreamWriter w = new StreamWriter(archive.CreateEntry(name).Open())) w.Write(name);
        }
        try
        {
            // Reset so the assertion below shows the unpack set it.
            UpdateManager.isLoadedLua = false;
            helper.DoAndroidPreDeCompression();
            // The copy's percent reaches 1 once the zip has been copied into the data folder.
            Assert.Equal(1f, helper.mStaPercentAndroid);
            helper.startUnZip("");
            TestEnv.Run(0.5f);
            Assert.Equal("ztest/a.txt", File.ReadAllText(FilePath.GetDataFilePath("ztest/a.txt")));
            Assert.True(UpdateManager.isLoadedLua);
            // The outside entry must not be written at all, only logged as skipped.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "ztest_evil.txt")));
            Assert.Contains("UnZip skip entry ../ztest_evil.txt", errors);
            // The copied zip stays in the data folder after unpacking.
            Assert.True(File.Exists(zip));
        }
        finally
        {
            // The streaming-assets zip, the copy and the unpacked folder are removed even when an
            // assertion fails.
            File.Delete(asset);
            File.Delete(zip);
            Directory.Delete(FilePath.GetDataFilePath("ztest"), true);
        }
    }
}
