/*
 * Parses INI text into a section-to-key-to-value map, lowercasing section and key names, so later
 * lookups ignore case. The typed getters all go through GetValue and fall back to the caller's
 * default when the entry is missing, empty or does not parse. Parse has to run before the getters
 * return anything but defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IniReader {
    /// <summary>
    /// Maps each lowercased section name to its own map of lowercased keys; values are kept as
    /// written.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> m_dicIniData = new Dictionary<string, Dictionary<string, string>>();

    public IniReader() {

    }


    /// <summary>
    /// Returns the live map, not a copy, so a caller that edits it changes what the getters return.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> Data
    {
        get { return m_dicIniData; }
    }

    public void Parse(string strInfo) {
        // Null or empty input returns before Clear, so earlier parsed data stays; any other input
        // replaces it.
        if (string.IsNullOrEmpty(strInfo)) {
            return;
        }

        m_dicIniData.Clear();

        char[] split = { '\n' };
        string[] oneLine = strInfo.Split(split, StringSplitOptions.RemoveEmptyEntries);

        string strParent = string.Empty;
        for (int i =0;i< oneLine.Length;i++) {

            if (string.IsNullOrEmpty(oneLine[i]))
            {
                continue;
            }
            // Trim strips surrounding whitespace, including the carriage return left by CRLF line
            // endings.
            oneLine[i] = oneLine[i].Trim();
            int nLength = oneLine[i].Length;
            if (nLength <=0) {
                continue;
            }

            //注释行
            if (oneLine[i][0] == ';') {
                continue;
            }
            //最后一个是换行符
            if (oneLine[i][nLength-1] == '\r') {
                oneLine[i] = oneLine[i].Substring(0,nLength -1);
            }

            nLength = oneLine[i].Length;
            if (nLength <= 0) {
                continue;
            }

            //父类
            if (oneLine[i][0] == '[' && oneLine[i][nLength - 1] == ']') {
                string strName = oneLine[i].Remove(0, 1);
                strName = strName.Remove(strName.Length - 1, 1);
                if (string.Empty == strName) {
                    continue;
                }
                strName = strName.ToLower();
                if (!m_dicIniData.ContainsKey(strName)) {
                    m_dicIniData.Add(strName, new Dictionary<string, string>());
                }
                strParent = strName;

            } else {
                //kv对

                int nIndexSplit = oneLine[i].IndexOf('=');
                if (nIndexSplit == -1)//不包含"="
                {
                    continue;
                }

                nLength = oneLine[i].Length;

                // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c"; spaces around
                // '=' are kept, so "a = b" stores key "a " and value " b".
                string strKey = oneLine[i].Substring(0, nIndexSplit);
                string strValue = oneLine[i].Substring(nIndexSplit + 1, oneLine[i].Length - nIndexSplit - 1);

                if (string.Empty == strKey) {//无key不要
                    continue;
                }
                strKey = strKey.ToLower();
                Dictionary<string, string> dicValue = null;
                // Key lines before any section header find no parent map and are dropped, because
                // strParent is still empty.
                if (m_dicIniData.TryGetValue(strParent, out dicValue) == false) {
                    continue;
                }
                if (null == dicValue) {
                    continue;
                }
                if (dicValue.ContainsKey(strKey)) {//重复key
                    continue;
                }
                // Since later duplicates are skipped, the first value given for a key wins.
                dicValue.Add(strKey, strValue);
            }
        }
    }

    /// <summary>
    /// Returns empty for a null or empty name and for a missing section or key.
    /// </summary>
    private string GetValue(string strSection, string strKey) {
        if (string.IsNullOrEmpty(strSection) || string.IsNullOrEmpty(strKey)) {
            return string.Empty;
        }

        Dictionary<string, string> dicValue = null;
        if (m_dicIniData.TryGetValue(strSection.ToLower(), out dicValue) == false) {
            return string.Empty;
        }

        string strRes = string.Empty;
        if (dicValue.TryGetValue(strKey.ToLower(), out strRes) == false) {
            return string.Empty;
        }
        return strRes;
    }

    /// <summary>
    /// For example, "width=800" under [main] makes GetInt("MAIN", "Width", -1) return 800, while
    /// "width=abc" or no entry returns -1.
    /// </summary>
    public int GetInt(string strSection, string strKey, int nDefaule) {
        string strRes = GetValue(strSection, strKey);
        if (string.IsNullOrEmpty(strRes)) {
            return nDefaule;
        }

        int nRes = 0;
        if (int.TryParse(strRes, out nRes) == false) {
            return nDefaule;
        }
        return nRes;
    }

    public float GetFloat(string strSection, string strKey, float fDefaule) {
        string strRes = GetValue(strSection, strKey);
        if (string.IsNullOrEmpty(strRes)) {
            return fDefaule;
        }

        float nRes = 0;
        if (float.TryParse(strRes, out nRes) == false) {
            return fDefaule;
        }
        return nRes;
    }

    public double GetDouble(string strSection, string strKey, double dDefault) {
        string strRes = GetValue(strSection, strKey);
        if (string.IsNullOrEmpty(strRes)) {
            return dDefault;
        }

        double nRes = 0;
        if (double.TryParse(strRes, out nRes) == false) {
            return dDefault;
        }
        return nRes;
    }

    /// <summary>
    /// An entry stored with an empty value, such as "name=", returns strDefault, just like a
    /// missing key.
    /// </summary>
    public string GetString(string strSection, string strKey, string strDefault) {
        string strRes = GetValue(strSection, strKey);
        if (string.IsNullOrEmpty(strRes)) {
            return strDefault;
        }
        return strRes;
    }
}
