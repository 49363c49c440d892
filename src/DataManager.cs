/*
 * Config tables come from JSON arrays deserialized with Newtonsoft.Json into typed row lists. Most
 * tables are then indexed into dictionaries by Id, and LanguageConfig by Key. One bLoaded flag
 * covers every table, and each getter calls LoadAllTable first, so callers need no setup call.
 * Item, hero and achievement rows are also kept as lists in file order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Config tables, read once from JSON arrays of rows. A table that the data updater downloaded to
/// the data folder (ResTxt/name.bytes) is read before the built-in Resources/ResTxt/name.json.
/// Getters load the tables on first use and return null for an unknown id.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// Table file names, the ETXT_NAME members in order (Max excluded).
    /// </summary>
    public static string[] TXT_NAME_ARRAY = GetTxtNameArray();

    /// <summary>
    /// This prefix serves both the downloaded file under the data folder and the Resources path.
    /// Resources.Load takes its path without the extension.
    /// </summary>
    private const string localres = "ResTxt/";

    /// <summary>
    /// The flag is set before any table is read. If a table throws, nothing is retried, and later
    /// getters see only the tables assigned before the throw.
    /// </summary>
    private bool bLoaded = false;

    private List<HeroConfig> heroList = new List<HeroConfig>();
    private Dictionary<int, HeroConfig> heroDic = new Dictionary<int, HeroConfig>();
    private Dictionary<int, SkillConfig> skillDic = new Dictionary<int, SkillConfig>();
    /// <summary>
    /// The whole item table is kept so GetItemTable can hand back the rows in file order, next to
    /// the id lookup.
    /// </summary>
    private ItemConfigTable itemTable = new ItemConfigTable();
    private Dictionary<int, ItemConfig> itemDic = new Dictionary<int, ItemConfig>();
    private Dictionary<int, MonsterConfig> monsterDic = new Dictionary<int, MonsterConfig>();
    private Dictionary<int, SceneConfig> sceneDic = new Dictionary<int, SceneConfig>();
    private Dictionary<int, BuffConfig> buffDic = new Dictionary<int, BuffConfig>();
    private List<ChengjiuConfig> chengjiuList = new List<ChengjiuConfig>();
    private Dictionary<int, ChengjiuConfig> chengjiuDic = new Dictionary<int, ChengjiuConfig>();
    private Dictionary<string, LanguageConfig> languageDic = new Dictionary<string, LanguageConfig>();

    private static string[] GetTxtNameArray()
    {
        // Each int from 0 to Max-1 is cast to ETXT_NAME and turned into a string. An int with no
        // member would come out as its digits.
        string[] names = new string[(int)ETXT_NAME.Max];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = ((ETXT_NAME)i).ToString();
        }
        return names;
    }

    /// <summary>
    /// Loads every table; later calls do nothing.
    /// </summary>
    public void LoadAllTable()
    {
        if (bLoaded)
            return;
        bLoaded = true;

        itemTable.Data = LoadTable<ItemConfig>(ETXT_NAME.ItemConfig);
        itemDic = ToDic(itemTable.Data, c => c.Id);
        heroList = LoadTable<HeroConfig>(ETXT_NAME.HeroConfig);
        heroDic = ToDic(heroList, c => c.Id);
        skillDic = ToDic(LoadTable<SkillConfig>(ETXT_NAME.SkillConfig), c => c.Id);
        buffDic = ToDic(LoadTable<BuffConfig>(ETXT_NAME.BuffConfig), c => c.Id);
        languageDic = ToDic(LoadTable<LanguageConfig>(ETXT_NAME.LanguageConfig), c => c.Key);
        sceneDic = ToDic(LoadTable<SceneConfig>(ETXT_NAME.SceneConfig), c => c.Id);
        chengjiuList = LoadTable<ChengjiuConfig>(ETXT_NAME.ChengjiuConfig);
        chengjiuDic = ToDic(chengjiuList, c => c.Id);
        monsterDic = ToDic(LoadTable<MonsterConfig>(ETXT_NAME.MonsterConfig), c => c.Id);
    }

    /// <summary>
    /// A table's name is its enum member name, e.g. ResTxt/HeroConfig.bytes in the data folder, or
    /// ResTxt/HeroConfig in Resources.
    /// </summary>
    private List<T> LoadTable<T>(ETXT_NAME name)
    {
        // 优先读取更新下载的数据
        string path = FilePath.GetDataFilePath(localres + name + ".bytes");
        // If the downloaded file is missing, fails to parse or holds JSON null, the built-in table
        // is read instead. A parse error is logged, not rethrown.
        if (File.Exists(path))
        {
            try
            {
                // A file holding the JSON literal null deserializes to null, which the next check
                // catches.
                List<T> list = JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path));
                if (list != null)
                    return list;
            }
            catch (Exception e)
            {
                Debug.LogError("DataManager bad table " + path + " " + e.Message);
            }
        }

        TextAsset asset = Resources.Load<TextAsset>(localres + name);
        if (asset == null)
        {
            Debug.LogError("DataManager table not found " + name);
            return new List<T>();
        }
        // This parse has no try. Malformed built-in JSON throws out of LoadAllTable, and the
        // bLoaded flag stays set.
        return JsonConvert.DeserializeObject<List<T>>(asset.text) ?? new List<T>();
    }

    /// <summary>
    /// Rows later in the list overwrite earlier ones with the same key. Null rows are skipped, and
    /// so are null keys for string-keyed tables. For int keys the null check is always false,
    /// because a boxed int is never null.
    /// </summary>
    private static Dictionary<K, T> ToDic<K, T>(List<T> list, Func<T, K> key)
    {
        Dictionary<K, T> dic = new Dictionary<K, T>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && key(list[i]) != null)
                dic[key(list[i])] = list[i];
        }
        return dic;
    }

    /// <summary>
    /// A null key returns null instead of letting TryGetValue throw. The class constraint lets a
    /// miss return null.
    /// </summary>
    private static T Find<K, T>(Dictionary<K, T> dic, K key) where T : class
    {
        T value;
        if (key != null && dic.TryGetValue(key, out value))
            return value;
        return null;
    }

    public HeroConfig GetHeroData(int id)
    {
        LoadAllTable();
        return Find(heroDic, id);
    }

    public List<HeroConfig> GetHeroList()
    {
        LoadAllTable();
        // This is the cached list itself, so any change a caller makes shows up in later calls.
        return heroList;
    }

    public SkillConfig GetSkillConfig(int id)
    {
        LoadAllTable();
        return Find(skillDic, id);
    }

    public ItemConfig GetItemConfig(int id)
    {
        LoadAllTable();
        return Find(itemDic, id);
    }

    public ItemConfigTable GetItemTable()
    {
        LoadAllTable();
        return itemTable;
    }

    public MonsterConfig GetMonsterConfig(int id)
    {
        LoadAllTable();
        return Find(monsterDic, id);
    }

    public SceneConfig GetSceneConfig(int id)
    {
        LoadAllTable();
        return Find(sceneDic, id);
    }

    public BuffConfig GetBuffData(int id)
    {
        LoadAllTable();
        return Find(buffDic, id);
    }

    public List<ChengjiuConfig> GetChengjiuList()
    {
        LoadAllTable();
        return chengjiuList;
    }

    public ChengjiuConfig GetChengjiuConfig(int id)
    {
        LoadAllTable();
        return Find(chengjiuDic, id);
    }

    public LanguageConfig GetLanguageConfig(string key)
    {
        LoadAllTable();
        return Find(languageDic, key);
    }
}
