/*
 * Stores the player's progress, inventory, settings and timestamps in Unity PlayerPrefs behind a
 * shared instance that is created on first use. Each property getter reads its key straight from
 * PlayerPrefs, and each setter writes the key and calls PlayerPrefs.Save, so nothing is cached and
 * every change reaches storage at once. SetItem routes numeric item ids to the matching counters.
 * Per-level scores and stars are comma-separated strings where level n sits at index n-1. Claimed
 * tips, awards and gold boxes are comma-separated id sets, handled by SetStringData and
 * GetStringData.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Marked serializable, but instances hold no data of their own, since every value lives in
/// PlayerPrefs, so any instance reads the same values.
/// </summary>
[Serializable]
public class PlayerData
{
    #region 单例
    private static PlayerData _Instanes;

    /// <summary>
    /// Creates the instance on the first call and returns that same one afterwards; the constructor
    /// is the default public one, so other instances can exist but see the same stored data.
    /// </summary>
    public static PlayerData GetInstanes()
    {
        if (_Instanes==null)
        {
            _Instanes = new PlayerData();
        }
        return _Instanes;
    }
    #endregion

    public string FirstLogonTime
    {
        // PlayerPrefs.GetString returns an empty string for a key never written, and GetInt
        // returns 0, which is the starting value for every property here.
        get { return PlayerPrefs.GetString("FirstLogonTime"); }
        set {
            PlayerPrefs.SetString("FirstLogonTime", value);
            PlayerPrefs.Save();
        }
    }
    public string LostLogonTime
    {
        get { return PlayerPrefs.GetString("LostLogonTime"); }
        set
        {
            PlayerPrefs.SetString("LostLogonTime", value);
            PlayerPrefs.Save();
        }
    }
    public string LibaoTime
    {
        get { return PlayerPrefs.GetString("LibaoTime"); }
        set
        {
            PlayerPrefs.SetString("LibaoTime", value);
            PlayerPrefs.Save();
        }
    }
    public int Libao
    {
        get { return PlayerPrefs.GetInt("Libao"); }
        set
        {
            PlayerPrefs.SetInt("Libao", value);
            PlayerPrefs.Save();
        }
    }
    public int AdsNum
    {
        get { return PlayerPrefs.GetInt("AdsNum"); }
        set
        {
            PlayerPrefs.SetInt("AdsNum", value);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Adds num to the counter chosen by id: 1 is Coins, 2 to 9 are Item_2 to Item_9, 10 is
    /// Item_Wild and 11 is Undo; any other id is ignored. Each case reads the current value and
    /// writes the sum through the setter, which saves at once, and a negative num subtracts.
    /// Example: SetItem(1, 5000) with 1200 coins stored leaves 6200.
    /// </summary>
    public void SetItem(int id,int num)
    {
        switch (id)
        {
            case 1:
                Coins = Coins + num;
                break;
            case 2:
                Item_2 = Item_2 + num;
                break;
            case 3:
                Item_3 = Item_3 + num;
                break;
            case 4:
                Item_4 = Item_4 + num;
                break;
            case 5:
                Item_5 = Item_5 + num;
                break;
            case 6:
                Item_6 = Item_6 + num;
                break;
            case 7:
                Item_7 = Item_7 + num;
                break;
            case 8:
                Item_8 = Item_8 + num;
                break;
            case 9:
                Item_9 = Item_9 + num;
                break;
            case 10:
                Item_Wild = Item_Wild + num;
                break;
            case 11:
                Undo = Undo + num;
                break;
        }

    }

    //道具2  币卡
    public int Item_2
    {
        get { return PlayerPrefs.GetInt("Item_2"); }
        set
        {  
            PlayerPrefs.SetInt("Item_2", value);
            PlayerPrefs.Save();
        }
    }
    //道具3  头像
    public int Item_3
    {
        get { return PlayerPrefs.GetInt("Item_3"); }
        set
        {
            PlayerPrefs.SetInt("Item_3", value);
            PlayerPrefs.Save();
        }
    }
    //道具4  域名
    public int Item_4
    {
        get { return PlayerPrefs.GetInt("Item_4"); }
        set
        {
            PlayerPrefs.SetInt("Item_4", value);
            PlayerPrefs.Save();
        }
    }
    //道具5 EG劵
    public int Item_5
    {
        get { return PlayerPrefs.GetInt("Item_5"); }
        set
        {
            PlayerPrefs.SetInt("Item_5", value);
            PlayerPrefs.Save();
        }
    }
    //道具6 SKIN
    public int Item_6
    {
        get { return PlayerPrefs.GetInt("Item_6"); }
        set
        {
            PlayerPrefs.SetInt("Item_6", value);
            PlayerPrefs.Save();
        }
    }
    //道具7 初始礼包
    public int Item_7
    {
        get { return PlayerPrefs.GetInt("Item_7"); }
        set
        {
            PlayerPrefs.SetInt("Item_7", value);
            PlayerPrefs.Save();
        }
    }
    //道具8 百宝箱
    public int Item_8
    {
        get { return PlayerPrefs.GetInt("Item_8"); }
        set
        {
            PlayerPrefs.SetInt("Item_8", value);
            PlayerPrefs.Save();
        }
    }
    //道具9 金币
    public int Item_9
    {
        get { return PlayerPrefs.GetInt("Item_9"); }
        set
        {
            PlayerPrefs.SetInt("Item_9", value);
            PlayerPrefs.Save();
        }
    }
    //道具10 幸运卡
    public int Item_Wild
    {
        get { return PlayerPrefs.GetInt("Item_Wild"); }
        set
        {
            PlayerPrefs.SetInt("Item_Wild", value);
            PlayerPrefs.Save();
        }
    }

    public int Coins
    {
        get { return PlayerPrefs.GetInt("Coins"); }
        set
        {
            PlayerPrefs.SetInt("Coins", value);
            PlayerPrefs.Save();
        }
    }
    public int Undo
    {
        get { return PlayerPrefs.GetInt("Undo"); }
        set
        {
            PlayerPrefs.SetInt("Undo", value);
            PlayerPrefs.Save();
        }
    }
    public int Diamond
    {
        get { return PlayerPrefs.GetInt("Diamond"); }
        set
        {
            PlayerPrefs.SetInt("Diamond", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    ///  当前关卡数
    /// </summary>
    public int MaxLevel
    {
        get
        {
            return PlayerPrefs.GetInt("MaxLevel");
        }
        set
        {
            PlayerPrefs.SetInt("MaxLevel", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    ///  音乐大小
    /// </summary>
    public int MusicVolume
    {
        get
        {
            return PlayerPrefs.GetInt("MusicVolume");
        }
        set
        {
            PlayerPrefs.SetInt("MusicVolume", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    ///  音效大小
    /// </summary>
    public int SoundVolume
    {
        get
        {
            return PlayerPrefs.GetInt("SoundVolume");
        }
        set
        {
            PlayerPrefs.SetInt("SoundVolume", value);
            PlayerPrefs.Save();
        }
    }
   /// <summary>
   /// 语言
   /// </summary>
    public Enum_Language Language
    {
        get
        {
            // The stored int is cast back without a range check, so an unwritten key gives the
            // enum value 0.
            return (Enum_Language)PlayerPrefs.GetInt("Language");
        }
        set
        {
            PlayerPrefs.SetInt("Language", (int)value);
            PlayerPrefs.Save();
        }
    }


    public void SetNewPlayTip(int id)
    {
        SetStringData("NewPlayTip", id);
    }
    public bool GetNewPlayTip(int id)
    {
        return GetStringData("NewPlayTip", id);
    }
    public void SetLevelAward(int id)
    {
        SetStringData("LevelAward", id);
    }
    public bool GetLevelAward(int id)
    {
        return GetStringData("LevelAward", id);
    }
    public void SetLevelGoldBox(int id)
    {
        SetStringData("LevelGoldBox", id);
    }
    public bool GetLevelGoldBox(int id)
    {
        return GetStringData("LevelGoldBox", id);
    }
    /// <summary>
    /// Counts the ids stored under LevelGoldBox. Splitting an empty string yields one empty
    /// element, hence the check; otherwise "3,7,12" gives 3.
    /// </summary>
    public int GetLevelGoldBoxAll()
    {
        string d = PlayerPrefs.GetString("LevelGoldBox");
        string[] strs = d.Split(',');
        if (strs[0] == "")
        {
            return 0;
        }
        return strs.Length;
    }


    /// <summary>
    /// Stores Score for a 1-based level in the LevelScore string, where level n is at index n-1. An
    /// empty key is first seeded with "0" so level 1 has a slot. level must be 1 or more, since
    /// strs[level - 1] is indexed directly.
    /// </summary>
    public void SetLevelScore(int level, int Score)
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("LevelScore")))
        {
                PlayerPrefs.SetString("LevelScore", "0");
        }
        
        string d = PlayerPrefs.GetString("LevelScore");
        string[] strs= d.Split(',');
        string strld = "";
        // When the list is too short, zeros pad the missing levels before the score is appended.
        // Example: stored "0", level 3, score 50: the loop runs 3-1-1 = 1 time adding ",0", giving
        // "0,0,50".
        if (strs.Length < level)
        {

            for (int i = 0; i < level-1 - strs.Length; i++)
            {
                strld = strld + ",0";
            }
            PlayerPrefs.SetString("LevelScore", d + strld+"," + Score.ToString());
        }
        else
        {
            // The slot exists, so it is replaced in place and the other entries are rejoined
            // unchanged.
            strs[level - 1] = Score.ToString();
            string deta = string.Join(",", strs);
            PlayerPrefs.SetString("LevelScore", deta);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// If the key is empty or too short, writes 0 for this level through SetLevelScore, padding
    /// earlier levels with zeros, and returns 0, so reading can grow the stored list. Existing
    /// entries go through int.Parse.
    /// </summary>
    public int GetLevelScore(int level )
    {
        string d = PlayerPrefs.GetString("LevelScore");
        string[] strs = d.Split(',');
        if (string.IsNullOrEmpty(d) || strs.Length < level)
        {
            //没有改数据,创建
            SetLevelScore(level, 0);
            return 0;
        }
        return int.Parse(strs[level - 1]);
    }


    //星星
    public void SetLevelStar(int level, int Sart)
    {
        // Same layout, seeding and padding as SetLevelScore, under the key LevelSart.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("LevelSart")))
        {
                PlayerPrefs.SetString("LevelSart", "0");
        }
        string  d = PlayerPrefs.GetString("LevelSart");
        string[] strs = d.Split(',');
        string strld = "";
        if (strs.Length < level)
        {

            for (int i = 0; i < level-1 - strs.Length; i++)
            {
                strld = strld + ",0";
            }
            PlayerPrefs.SetString("LevelSart", d + strld + "," + Sart.ToString());
        }
        else
        {
            strs[level - 1] = Sart.ToString();
            string deta = string.Join(",", strs);
            PlayerPrefs.SetString("LevelSart", deta);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Mirrors GetLevelScore, including writing a 0 entry when the level has none yet.
    /// </summary>
    public int GetLevelStar(int level)
    {
        string d = PlayerPrefs.GetString("LevelSart");
        string[] strs = d.Split(',');
        if (string.IsNullOrEmpty(d) || strs.Length < level)
        {
            //没有改数据,创建
            SetLevelStar(level, 0);
            return 0;
        }
        return int.Parse(strs[level - 1]);
    }
    /// <summary>
    /// Sums the star counts of all stored levels, e.g. "3,2,0,1" totals 6; an empty key splits to
    /// one empty element and returns 0.
    /// </summary>
    public int GetLevelSartAll()
    {
        string d = PlayerPrefs.GetString("LevelSart");
        string[] strs = d.Split(',');
        if (strs[0] == "")
        {
            return 0;
        }
        int all = 0;
        for (int i = 0; i < strs.Length; i++)
        {
            all = all + int.Parse(strs[i]);
        }

        return all;

    }



    //领取完等级的星星奖励
    public int AchieveStar
    {
        get
        {
            return PlayerPrefs.GetInt("AchieveStar");
        }
        set
        {
            PlayerPrefs.SetInt("AchieveStar", value);
            PlayerPrefs.Save();
        }
    }
    //领取完等级的金币奖励
    public int AchieveGold
    {
        get
        {
            return PlayerPrefs.GetInt("AchieveGold");
        }
        set
        {
            PlayerPrefs.SetInt("AchieveGold", value);
            PlayerPrefs.Save();
        }
    }



    /// <summary>
    /// Adds id to the comma-separated set under dataname. An empty key starts the list with the id
    /// alone; an id already present returns early without writing or saving, so this method never
    /// adds a duplicate.
    /// </summary>
    void SetStringData(string dataname, int id)
    {
        string data1 = PlayerPrefs.GetString(dataname);
        if (string.IsNullOrEmpty(data1))
        {
            data1 = id.ToString();
        }
        else
        {
            string[] data = data1.Split(',');
            // The LINQ Contains compares whole entries, so id 1 does not match a stored "12".
            if (data.Contains(id.ToString()) == false)
            {
                data1 = data1 + "," + id.ToString();
            }
            else
            {
                return;
            }
        }

        PlayerPrefs.SetString(dataname, data1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Returns true only when id is one of the entries under dataname; an empty or missing key
    /// returns false.
    /// </summary>
    bool GetStringData(string dataname, int id)
    {
        string data1 = PlayerPrefs.GetString(dataname);
        if (string.IsNullOrEmpty(data1))
        {
            return false;
        }
        else
        {
            string[] data = data1.Split(',');
            if (data.Contains(id.ToString()) == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
