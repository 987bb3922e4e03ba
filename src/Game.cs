/*
 * Bootstraps the game from a singleton component. Start gathers the Audio, StaticData, GameAds and
 * EnterScene singletons, hooks EnterScene to sceneLoaded, prepares player data, then loads scene
 * 1. Player data is either reset for a first run or refreshed for a returning player, and the
 * daily gift and ad count are rerolled when eight hours have passed. LoadScene clears message
 * listeners before every scene switch.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
/// <summary>
/// RequireComponent makes Unity add Audio, StaticData and GameAds to the same GameObject whenever
/// Game is added.
/// </summary>
[RequireComponent(typeof(Audio))]
[RequireComponent(typeof(StaticData))]
[RequireComponent(typeof(GameAds))]
public class Game : Singleton<Game>
{
    public int SeletLevel = 1;

    /// <summary>
    /// This is only a default; EnterScene.iniuipos overwrites it on scenes 1 to 3.
    /// </summary>
    public float UIRectPos = 0.0011111111f;
    public static GameAds GameADS = null;
    public static int GameMod = 1;


    public Audio Audio;
    public StaticData StaticData;
    /// <summary>
    /// Start never assigns PlayerData, yet iniPlayerdata dereferences it, so it must already hold
    /// an instance when Start runs.
    /// </summary>
    public PlayerData PlayerData;

    public EnterScene Scene;
    public bool NewLevel = false;
    public bool NewScore = false;
    /// <summary>
    /// iniPlayerdata sets this to 81 before Newdata can use it as the level whose score and star
    /// are reset.
    /// </summary>
    public int LastLevel = 0;


    /// <summary>
    /// Message listeners are cleared first, and then the Single-mode load unloads every open scene
    /// and replaces it with the target.
    /// </summary>
    public void LoadScene(int level)
    {

        MessageCenter.RemoveAllMsgListener();
        SceneManager.LoadScene(level, LoadSceneMode.Single);
    }

    /// <summary>
    /// The sceneLoaded handler is attached before LoadScene(1), so the first scene's logon form and
    /// music are set up. Player data is also prepared before that load.
    /// </summary>
    void Start()
    {
        Audio = Singleton<Audio>.Instance;
        StaticData = Singleton<StaticData>.Instance;
        GameADS = Singleton<GameAds>.Instance;
        Scene = Singleton<EnterScene>.Instance;

        SceneManager.sceneLoaded += Scene.OnSceneLoaded;

        iniPlayerdata();
        Singleton<Game>.Instance.LoadScene(1);
        Screen.orientation = ScreenOrientation.LandscapeLeft;

    }

    /// <summary>
    /// An empty FirstLogonTime marks a first run, which leads to Newdata. Otherwise daytime() must
    /// run before LostLogonTime is overwritten, because it measures the gap since the previous
    /// stored value.
    /// </summary>
    private void iniPlayerdata()
    {
        LastLevel = 81;
        if (string.IsNullOrEmpty(PlayerData.FirstLogonTime))
        {
            Newdata();
        }
        else
        {
            DateTime newdate = DateTime.Now;

            if (daytime())
            {


                // Integer Random.Range excludes its upper bound, so Libao is 1, 2 or 3.
                PlayerData.Libao = UnityEngine.Random.Range(1, 4);
                PlayerData.LibaoTime = newdate.ToString();
                PlayerData.AdsNum = 0;

            }


            // The last-logon time is updated for every returning player, not only when the gift is
            // rerolled, so the eight-hour window restarts at each launch.
            PlayerData.LostLogonTime = newdate.ToString();
            SeletLevel = Singleton<Game>.Instance.PlayerData.MaxLevel;


            // Volumes are stored as 0 to 100 and passed to Audio as 0 to 1, so a stored 50 becomes
            // 0.5.
            Singleton<Audio>.Instance.SetMusicVolume(Singleton<Game>.Instance.PlayerData.MusicVolume / 100f);
            Singleton<Audio>.Instance.SetSoundVolume(Singleton<Game>.Instance.PlayerData.SoundVolume / 100f);
        }

    }

    /// <summary>
    /// Wipes all PlayerPrefs and writes starting values: 10000 coins, 9 undos, one of most items,
    /// none of Item_6 and 2 wild items. It also picks a new gift, detects the language and sets
    /// both volumes to 50. The score and star reset use LastLevel, which is 81 only after
    /// iniPlayerdata has set it.
    /// </summary>
    public void Newdata()
    {

        PlayerPrefs.DeleteAll();
        SeletLevel = 1;
        PlayerData.LostLogonTime = DateTime.Now.ToString();
        PlayerData.FirstLogonTime = DateTime.Now.ToString();
        PlayerData.Libao = UnityEngine.Random.Range(1, 4);
        PlayerData.LibaoTime = DateTime.Now.ToString();
        PlayerData.AdsNum = 0;
        PlayerData.Coins = 10000;
        PlayerData.Undo = 9;
        PlayerData.Item_2 = 1;
        PlayerData.Item_3 = 1;
        PlayerData.Item_4 = 1;
        PlayerData.Item_5 = 1;
        PlayerData.Item_6 = 0;
        PlayerData.Item_7 = 1;
        PlayerData.Item_8 = 1;
        PlayerData.Item_9 = 1;
        PlayerData.Item_Wild = 2;
        PlayerData.MaxLevel = 1;
        PlayerData.SetLevelScore(LastLevel, 0);
        PlayerData.SetLevelStar(LastLevel, 0);
        IniLanguage();
        PlayerData.AchieveGold = 0;
        PlayerData.AchieveStar = 0;

        Singleton<Game>.Instance.PlayerData.MusicVolume = 50;
        Singleton<Game>.Instance.PlayerData.SoundVolume = 50;
        Singleton<Audio>.Instance.SetMusicVolume(Singleton<Game>.Instance.PlayerData.MusicVolume / 100f);
        Singleton<Audio>.Instance.SetSoundVolume(Singleton<Game>.Instance.PlayerData.SoundVolume / 100f);

    }
    /// <summary>
    /// Returns true once at least 8 hours have passed since LostLogonTime. Days ≥ 1 covers 24 hours
    /// or more, and Hours (0 to 23) covers the rest. So 7h59m gives false, 8h gives true and 30h
    /// gives true through Days = 1. A timestamp in the future gives negative parts and returns
    /// false. Text that Convert.ToDateTime cannot parse under the current culture throws
    /// FormatException.
    /// </summary>
    public bool daytime()
    {
        bool newbool = false;
        DateTime laste_logon = System.Convert.ToDateTime(PlayerData.LostLogonTime);
        DateTime today = DateTime.Now;

        TimeSpan t = today.Subtract(laste_logon);
        int day = t.Days;
        int hour = t.Hours;

        if (day >= 1 || hour >= 8)
        {
            newbool = true;

        }
        return newbool;

    }

    /// <summary>
    /// Maps the device language to Enum_Language. Chinese and ChineseSimplified map to cn and
    /// ChineseTraditional to tw. Arabic, French, German, Italian, Japanese, Korean, Portuguese,
    /// Russian and Spanish get their own values. Every other listed language, Unknown and the
    /// default branch fall back to en.
    /// </summary>
    private void IniLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Arabic:
                PlayerData.Language = Enum_Language.ae;
                break;
            case SystemLanguage.Basque:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Belarusian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Bulgarian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Catalan:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Chinese:
                PlayerData.Language = Enum_Language.cn;
                break;
            case SystemLanguage.Czech:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Danish:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Dutch:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.English:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Estonian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Faroese:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Finnish:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.French:
                PlayerData.Language = Enum_Language.fr;
                break;
            case SystemLanguage.German:
                PlayerData.Language = Enum_Language.de;
                break;
            case SystemLanguage.Greek:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Hebrew:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Hungarian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Icelandic:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Indonesian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Italian:
                PlayerData.Language = Enum_Language.it;
                break;
            case SystemLanguage.Japanese:
                PlayerData.Language = Enum_Language.jp;
                break;
            case SystemLanguage.Korean:
                PlayerData.Language = Enum_Language.kp;
                break;
            case SystemLanguage.Latvian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Lithuanian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Norwegian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Polish:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Portuguese:
                PlayerData.Language = Enum_Language.pt;
                break;
            case SystemLanguage.Romanian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Russian:
                PlayerData.Language = Enum_Language.ru;
                break;
            case SystemLanguage.SerboCroatian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Slovak:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Slovenian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Spanish:
                PlayerData.Language = Enum_Language.es;
                break;
            case SystemLanguage.Swedish:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Thai:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Turkish:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Ukrainian:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Unknown:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.Vietnamese:
                PlayerData.Language = Enum_Language.en;
                break;
            case SystemLanguage.ChineseSimplified:
                PlayerData.Language = Enum_Language.cn;
                break;
            case SystemLanguage.ChineseTraditional:
                PlayerData.Language = Enum_Language.tw;
                break;
            default:
                PlayerData.Language = Enum_Language.en;
                break;
        }

    }
}
