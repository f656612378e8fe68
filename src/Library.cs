/*
 * Holds game-wide static state and wraps PlayerPrefs, so that settings, coins, levels, stars and
 * character unlocks persist between sessions under fixed string keys. Static fields such as Point,
 * Dragonball and the kill and coin counters last only for the running session, and every script
 * that touches Library shares them. Each PlayerPrefs property reads on get and writes on set. The
 * method-style accessors take an optional argument whose default value means read only.
 */
using UnityEngine;
using System.Collections.Generic;

public class Library : MonoBehaviour
{
    public static List<GameObject> Dragonball = new List<GameObject>();
    public static bool IsPause = false;
    /// <summary>
    /// total lecel
    /// </summary>
    public static int Totallevel = 16;
    public static RigidbodyConstraints2D rgbc;
    public static Alert alert;
    /// <summary>
    /// This is evaluated once, when the class is first initialized, so later changes to SoundFx are
    /// not reflected here unless it is assigned again.
    /// </summary>
    public static float SoundFxVolume = SoundFx;
    public static Vector2 Point;
    public static int Totalkill, TotalCoins;

    /// <summary>
    /// Only computes the constraint mask into rgbc, and callers must apply it themselves. For
    /// example, lockX true and lockY false gives FreezePositionX plus FreezeRotation, while neither
    /// lock still freezes rotation.
    /// </summary>
    public static void LockRigidbody2D(bool lockX, bool lockY)
    {
        rgbc = RigidbodyConstraints2D.None;
        if (lockX && !lockY)
        {
            rgbc = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
        else if (lockY && !lockX)
        {
            rgbc = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
        else if (lockX && lockY)
        {
            rgbc = RigidbodyConstraints2D.FreezeAll;
        }
        else
        {
            rgbc = RigidbodyConstraints2D.FreezeRotation;
        }
    }
    /// <summary>
    /// convert mã hex của màu 
    /// </summary>
    public static Color HexToColor(string hex)
    {
        Color newColor = Color.white;
        ColorUtility.TryParseHtmlString(hex, out newColor);
        return newColor;
    }
    /// <summary>
    /// Level characters of game
    /// </summary>
    public static int LevelCharacter(string name, int NewLevel = -1)
    {
        // The key is prefixed, so name "A" reads and writes "LevelA". Passing -1 (the default)
        // only reads, and an unset key yields level 1.
        name = "Level" + name;
        if (NewLevel != -1)
        {
            PlayerPrefs.SetInt(name, NewLevel);
        }
        return PlayerPrefs.GetInt(name, 1);
    }
    public static int CoolDownFreeCoins
    {
        get
        {
            return PlayerPrefs.GetInt("CoolDownFreeCoins", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CoolDownFreeCoins", value);
        }
    }
    /// <summary>
    /// Coins of total
    /// </summary>
    public static int Coins
    {
        get
        {
            return PlayerPrefs.GetInt("Coins", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Coins", value);
        }
    }
    /// <summary>
    /// Level current
    /// </summary>
    public static string CurrentLevel
    {
        get
        {
            // Defaults to "Level1" when nothing has been saved.
            return PlayerPrefs.GetString("CurrentLevel", "Level1");
        }
        set
        {
            PlayerPrefs.SetString("CurrentLevel", value);
        }
    }
    /// <summary>
    /// star to object(ngôi sao nếu mở khóa level 
    /// </summary>
    public static int LevelStar(string NameLevel, int Star = -1)
    {
        // Unlike LevelCharacter, the level name itself is the key, with no prefix. Passing -1
        // leaves the stored value untouched, and an unset level reads as 0 stars.
        if (Star != -1)
        {
            PlayerPrefs.SetInt(NameLevel, Star);
        }
        return PlayerPrefs.GetInt(NameLevel, 0);
    }
    /// <summary>
    /// Character
    /// </summary>
    public static string CurrentCharacter
    {
        get
        {
            return PlayerPrefs.GetString("CurrentCharacter", "Ssj Goku");
        }
        set
        {
            PlayerPrefs.SetString("CurrentCharacter", value);
        }
    }

    /// <summary>
    /// IS SHARED IN GAME 
    /// </summary>
    public static bool IsShare
    {
        get
        {
            // Booleans are stored as ints, where 0 means false and any other value means true; the
            // setter writes only 0 or 1.
            return PlayerPrefs.GetInt("IsShare",0) == 0 ? false : true;
        }

        set
        {
            int Value = 0;
            if(value)
            {
                Value = 1;
            }
            PlayerPrefs.SetInt("IsShare", Value);
        }
    }
    //Is like
    public static bool IsLike
    {
        get
        {
            return PlayerPrefs.GetInt("IsLike", 0) == 0 ? false : true;
        }

        set
        {
            int Value = 0;
            if(value)
            {
                Value = 1;
            }
            PlayerPrefs.SetInt("IsLike", Value);
        }
    }
    public static bool ActiveCharacter(string name, bool set = false)
    {
        // Setting can only mark a character active, and passing false reads without clearing an
        // existing unlock. Unset keys read as false.
        name = "Active" + name;
        if (set)
        {
            PlayerPrefs.SetInt(name, 1);
        }
        return PlayerPrefs.GetInt(name, 0) == 0 ? false : true;
    }
    /// <summary>
    /// Volum of Music
    /// </summary>
    public static float Music
    {
        get
        {
            // Defaults to 0.75 before any value is saved, while SoundFx defaults to 1.
            return PlayerPrefs.GetFloat("Music", 0.75f);
        }
        set
        {
            PlayerPrefs.SetFloat("Music", value);
        }
    }
    /// <summary>
    /// Volum of Sound
    /// </summary>
    public static float SoundFx
    {
        get
        {
            return PlayerPrefs.GetFloat("SoundFx", 1);
        }
        set
        {
            PlayerPrefs.SetFloat("SoundFx", value);
        }
    }

    /// <summary>
    /// ShowLeve
    /// </summary>
    public static bool ShowLevel
    {
        get
        {
            // Defaults to 1, so level display stays on until it is turned off. ShowDamages follows
            // the same rule.
            return PlayerPrefs.GetInt("ShowLevel", 1) == 0 ? false : true;
        }

        set
        {
            int Value = 0;
            if (value)
            {
                Value = 1;
            }
            PlayerPrefs.SetInt("ShowLevel", Value);
        }
    }

    public static bool ShowDamages
    {
        get
        {
            return PlayerPrefs.GetInt("ShowDamages", 1) == 0 ? false : true;
        }
        set
        {
            int Value = 0;
            if (value)
            {
                Value = 1;
            }
            PlayerPrefs.SetInt("ShowDamages", Value);
        }
    }
}
