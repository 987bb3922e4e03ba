/*
 * Fixed HUD over the main city: the coin count, the achievement badge, a timed gift with its
 * countdown, the remaining rewarded-ad count, and buttons for settings, shop, achievements, shop
 * time and ads. OnEnable refreshes all four displays and hides the shop when Game.GameMod is 1; in
 * that mode the shop and coin buttons only play the sound. Messages on "UI" are routed to the
 * refreshers by key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;

public class UIMainCity_UI : BaseUIForm
{
    public Image hong;
    public Text time;
    public Image libao;
    public Text Coins;
    public Text AdsNum;

    public Transform shop;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);

        RigisterButtonObjectEvent("btn_Setting", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms(Const.UI_UISetting);
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_Shop", (p) =>
        {
            if (Game.GameMod!=1)
            {
                UIManager.GetInstanes().ShowUIForms(Const.UI_UIShop);
            }
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_Achieve", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Achieve);
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_ShopTime", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms(Const.UI_UIShopTime);
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_Conis", (p) =>
        {
            if (Game.GameMod != 1)
            {
                UIManager.GetInstanes().ShowUIForms(Const.UI_UIShop);
            }
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_ADS", (p) =>
        {
            Game.GameADS.ShowRewardeAd();
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        MessageCenter.AddMsgListener("UI", upuidata);
        // Any "Libao" message, whatever its key, is turned into "Updatalibao", which hides the
        // gift image and its timer.
        MessageCenter.AddMsgListener("Libao", p => upuidata(new KeyValuesUpdate("Updatalibao", p.Values)));
    }
    private void OnEnable()
    {
        UpdataCoins();
        UpdataHong();
        Updatalibao();
        UpdataAds();
        if(Game.GameMod==1)
        {
            shop.gameObject.SetActive(false);
        }
        else
        {
            shop.gameObject.SetActive(true);
        }
    }

    private void UpdataCoins()
    {
        Coins.text = Singleton<Game>.Instance.PlayerData.Coins.ToString();
    }
    /// <summary>
    /// Recomputes every frame the time left until five hours after LibaoTime. The parts are joined
    /// without padding, so 1 h 5 min 3 s shows as "1:5:3", and Hours leaves out whole days.
    /// </summary>
    private void Update()
    {
        DateTime newtiem = DateTime.Now;
        DateTime endtime = Convert.ToDateTime(Singleton<Game>.Instance.PlayerData.LibaoTime);
        endtime = endtime.AddHours(5);
        TimeSpan left = endtime.Subtract(newtiem);
        time.text = left.Hours + ":" + left.Minutes + ":" + left.Seconds;
    }
    private void upuidata(KeyValuesUpdate p)
    {
        if (p.Key == "AchieveHong")
        {
             UpdataHong();
        }
        if (p.Key == "Updatalibao")
        {
            if (libao != null)
            {
                libao.enabled = false;
                time.enabled = false;
            }
        }
        if (p.Key=="ConisShow")
        {
            UpdataCoins();
        }
        if (p.Key=="Ads")
        {
            UpdataAds();
        }
    }
    /// <summary>
    /// The badge turns on when either track's next step target is met. It uses the same row keys as
    /// the achievement popup, s+1 and g+1001.
    /// </summary>
    private void UpdataHong()
    {
        hong.enabled = false;
        int g = Singleton<Game>.Instance.PlayerData.AchieveGold;
        int s = Singleton<Game>.Instance.PlayerData.AchieveStar;
        Achievedata goldata = Singleton<Game>.Instance.StaticData.Data_Achieve[g + 1001];
        Achievedata stardata = Singleton<Game>.Instance.StaticData.Data_Achieve[s + 1];
        if (Singleton<Game>.Instance.PlayerData.GetLevelSartAll() >= stardata.target)
        {
            hong.enabled = true;

        }
        if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBoxAll() >= goldata.target)
        {
            hong.enabled = true;
        }
    }
    /// <summary>
    /// The gift and timer start hidden. They show only when MaxLevel is above 8, Libao is nonzero
    /// and less than five hours have passed since LibaoTime. For example, a LibaoTime two hours ago
    /// leaves three hours and shows both.
    /// </summary>
    private void Updatalibao()
    {
        libao.enabled = false;
        time.enabled = false;
        if (Singleton<Game>.Instance.PlayerData.MaxLevel<=8 )
        {
            return;
        }
        else 
        {
            if (Singleton<Game>.Instance.PlayerData.Libao == 0)
        {
                return;
            }
        }
        DateTime newtiem = DateTime.Now;
        DateTime endtime = Convert.ToDateTime(Singleton<Game>.Instance.PlayerData.LibaoTime);
        endtime = endtime.AddHours(5);
        TimeSpan left = endtime.Subtract(newtiem);
        libao.enabled = left.TotalSeconds > 0;
        time.enabled = left.TotalSeconds > 0;
    }
    private void UpdataAds()
    {
        // Shows the ads left out of 9; AdsNum 2 gives "(7/9)".
        AdsNum.text ="("+(9- Singleton<Game>.Instance.PlayerData.AdsNum).ToString()+"/"+9.ToString()+ ")";
    }
}
