/*
 * Holds shared UI helpers: icon path fragments and per-quality sprite names and colours that are
 * indexed by the same quality number, loading of textures from Resources, and enabling or
 * disabling a UIButton.
 */
using UnityEngine;

public class UITools
{
    private static string Icon_path = "FantasyHeroes/icon/";
    /// <summary>
    /// Indexed by quality; index 0 is empty so that quality numbers start at 1.
    /// </summary>
    private static string[] Quality_path = new [] { string.Empty, "Green/", "Blue/", "Purple/", "Main/","Red/" };

    /// <summary>
    /// Indexed by item type number; several slots are empty or share a folder.
    /// </summary>
    private static string[] Type_path = new[]
    {
        string.Empty,
        "Helmets/",
        "Armor/",
        "Gloves/",
        "Boots/",
            "no/",
            string.Empty,
            string.Empty,
        "Shields/",
        "MeleeWeapon1H/",
        "MeleeWeapon1H/",
        "MeleeWeapon2H/"
    };
    public static string[] Quality_Sprite_name = new[] { "q1", "q2", "q3", "q4", "q5","q6" };
    /// <summary>
    /// Parallel to Quality_Sprite_name: six entries each, so one index picks both the sprite name
    /// and the colour.
    /// </summary>
    public static Color[] Quality_Color = new[] { Color.white, new Color(006f / 255f, 1f, 0f), new Color(91f / 255, 166f / 255, 1f), new Color(211f / 255, 106f / 255, 1f), new Color(252f / 255, 201f / 255, 0), Color.red };

    public static void SetItemIcon(int id, GameObject textureobj, GameObject qulityobj = null, GameObject nameobj = null)
    {
     
    }
    
    public static Texture GetSprite(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        Object tex = Resources.Load(str);
        if (tex == null)
        {
            // Falls back to the same path with "_[Paint]" appended; if that also fails, an error
            // is logged and null is returned.
            tex = Resources.Load(str + "_[Paint]");
            if (tex == null)
            {
                Debug.LogError("not find sprite path=" + str);
            }
        }

        // Returns null when the loaded asset is not a Texture.
        return tex as Texture;
    }
    public static void SetButtonEnable(GameObject obj, bool enabled)
    {
        // Does nothing when the object has no UIButton.
        UIButton b = obj.GetComponent<UIButton>();
        if (b != null)
        {
            b.isEnabled=enabled;
          
        }
    }
}
