/*
 * Keeps local data files in step with a server by comparing the server's file list with a list
 * saved on disk. Both lists are '#'-separated entries of the form name:hash, and files are queued
 * when they are missing locally or their hash differs. Files download one at a time: DownLoadData
 * takes the first pending entry, and its success callback records the hash, removes the entry and
 * recurses, so one failure stops the chain. The local list is rewritten after each file, so
 * finished entries are kept if the chain stops.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UpdataDataManger : Singleton<UpdataDataManger>
{
    private string UpdateURL;

    private string localres = "ResTxt/";

    private string md5File = "md5_list.txt";

    /// <summary>
    /// Hashes recorded locally, keyed by file name; saveLocalVersion writes this to disk.
    /// </summary>
    private Dictionary<string, string> localVersionData = new Dictionary<string, string>();

    /// <summary>
    /// Files still to fetch, mapped from name to server hash; each entry is removed when its
    /// download succeeds.
    /// </summary>
    private Dictionary<string, string> updateVersionData = new Dictionary<string, string>();

    private int maxDataNum;

    /// <summary>
    /// Names of pending .lua files with the extension removed.
    /// </summary>
    private List<string> updateDataNameList = new List<string>();

    public void StartCheckDataUpdate(string URL)
    {
        UpdateURL = URL;

        // The server list is fetched through GlobalFunction.httpRequest; the local list is empty
        // on a first run, in which case only its folder is created.
        string localDataPath = FilePath.GetDataFilePath(localres + md5File);

        string serverdata = GetServerfile(UpdateURL + "/" + md5File);

        string localmd5_list = string.Empty;
        if (FileUtils.FileExists(localDataPath))
        {
            localmd5_list = FileUtils.LoadStringFile(localDataPath);
        }
        else
        {
            FileUtils.ensureFolder(localDataPath);
        }

        CheckUpdataFile(serverdata, localmd5_list);
    }

    public void CheckUpdataFile(string serverdata, string localdata)
    {
        if (string.IsNullOrEmpty(serverdata))
        {
            Debug.LogError(" httperror   url=" + UpdateURL);
            return;
        }
        // A trailing '#' is dropped so Split yields no empty last entry; for example, a:1#b:2#
        // gives two entries.
        if (serverdata.EndsWith("#"))
            serverdata = serverdata.Substring(0, serverdata.Length - 1);

        updateVersionData.Clear();
        localVersionData.Clear();
        string[] serverdatalist = serverdata.Split('#');
        // With no local list, every server entry that splits into exactly a name and a hash is
        // queued.
        if (string.IsNullOrEmpty(localdata))
        {
            //第一次打开游戏的玩家
            for (int i = 0; i < serverdatalist.Length; i++)
            {
                string[] serdata = serverdatalist[i].Split(':');
                if (serdata.Length == 2)
                {
                    updateVersionData.Add(serdata[0], serdata[1]);
                }
            }
        }
        else
        {
            string[] localdatalist = localdata.Split('#');
            for (int i = 0; i < localdatalist.Length; i++)
            {
                string[] locdata = localdatalist[i].Split(':');
                // Each local entry must contain a colon, and names must be unique, because Add
                // throws on a repeated key.
                localVersionData.Add(locdata[0], locdata[1]);
            }
            for (int i = 0; i < serverdatalist.Length; i++)
            {
                string[] serdata = serverdatalist[i].Split(':');
                if (serdata.Length < 2)
                    continue;
                // A .bytes entry is kept only when the text before its first dot matches a name in
                // DataManager.TXT_NAME_ARRAY; for example, item.bytes is checked as item.
                if (serdata[0].Contains(".bytes"))
                {
                    string[] serstr = serdata[0].Split('.');
                    bool isHasBytesName = false;
                    for (int j = 0; j < DataManager.TXT_NAME_ARRAY.Length; j++)
                    {
                        if (serstr[0].Equals(DataManager.TXT_NAME_ARRAY[j]))
                        {
                            isHasBytesName = true;
                            break;
                        }
                    }
                    if (isHasBytesName == false)
                    {
                        continue;
                    }
                }
                // A server entry is queued when the file is missing on disk, when its local hash
                // differs, or when the local list has no record of it.
                if (!FileUtils.FileExists(FilePath.GetDataFilePath(localres + serdata[0])))
                {
                    updateVersionData.Add(serdata[0], serdata[1]);
                }
                else if (localVersionData.ContainsKey(serdata[0]))
                {
                    if (!localVersionData[serdata[0]].Equals(serdata[1]))
                    {
                        updateVersionData.Add(serdata[0], serdata[1]);
                    }
                }
                else
                {
                    updateVersionData.Add(serdata[0], serdata[1]);
                }
            }
        }
        maxDataNum = updateVersionData.Count;
        updateDataNameList.Clear();
        foreach (KeyValuePair<string, string> pair in updateVersionData)
        {
            if (pair.Key.EndsWith(".lua"))
                updateDataNameList.Add(pair.Key.Replace(".lua", string.Empty));
        }
        DownLoadData(updateVersionData);

    }

    private void DownLoadData(Dictionary<string, string> fileList)
    {
        // When nothing is pending, UpdataDataOK is called; otherwise the first entry the
        // dictionary enumerates is downloaded.
        if (fileList.Count == 0)
        {
            UpdataDataOK();
            return;
        }
        string resname = string.Empty;
        string Md5 = string.Empty;
        foreach (KeyValuePair<string, string> pair in fileList)
        {
            resname = pair.Key;
            Md5 = pair.Value;
            break;
        }
        string url = UpdateURL + "/" + resname;
        // A fixed value is recorded for this name before downloading, so the saved list holds the
        // server hash only after the callback reports success.
        saveLocalVersion(resname, "12121211");

        // For example, foo.txt.gz unpacks to foo.txt beside it, a .zip extracts into the ResTxt
        // folder, and any other file stays at savefile.
        string savefile = FilePath.GetDataFilePath(localres + resname);
        // .gz 解压成去掉 .gz 的文件, .zip 解压到 ResTxt 文件夹
        string outfile = resname.EndsWith(".gz") ? savefile.Substring(0, savefile.Length - 3) : resname.EndsWith(".zip") ? FilePath.GetDataFilePath(localres) : savefile;

        // Deleting first means DownLoadHelper creates a fresh file rather than resuming.
        FileUtils.DeleteFile(savefile);
        DownLoadHelper.GetInstance().StartDownload(url,
          savefile,
          outfile,
          (status) =>
          {
              if (status)
              {
                  saveLocalVersion(resname, Md5);
                  // The finished entry is removed before recursing, so the next call picks the
                  // following file.
                  fileList.Remove(resname);
                  DownLoadData(fileList);
              }
              else
              {
                  Debug.LogError("DownLoadData   error " + url);
              }
          },
          sendLoadingEvent);
    }

    void saveLocalVersion(string name, string md5)
    {
        if (localVersionData.ContainsKey(name))
            localVersionData[name] = md5;
        else
            localVersionData.Add(name, md5);
        // Rewrites the whole local list as name:hash entries joined by '#', then cuts off the
        // final '#'.
        string output = string.Empty;
        foreach (KeyValuePair<string, string> pair in localVersionData)
        {
            output += pair.Key + ":" + pair.Value + "#";
        }
        output = output.Substring(0, output.Length - 1);
        string path = FilePath.GetDataFilePath(localres + md5File);
        FileUtils.SaveStringFile(path, output);
    }

    void sendLoadingEvent(string tip, float progress)
    {

    }

    void UpdataDataOK()
    {
    }


    public string GetServerfile(string url)
    {
        return GlobalFunction.httpRequest(url);
    }
}
