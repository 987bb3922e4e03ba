/*
 * Shows rewarded video ads through either Unity Ads or TGSDK, chosen by Game.GameMod, and grants a
 * fixed reward when a view completes. IniAds, called from Start, initializes Unity Ads for modes 0
 * and 3 and TGSDK for mode 1. For mode 1, Awake also hooks the TGSDK success callback. Both
 * completion paths end in adsAward, which updates player data and notifies the UI through
 * MessageCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Together;

/// <summary>
/// 视频看奖励 暂未添加插屏广告
/// </summary>
public class GameAds : Singleton<GameAds>, IUnityAdsListener
{
    #region 广告回调
    public void OnUnityAdsReady(string go) { }
    public void OnUnityAdsDidError(string go)
    {
    }
    public void OnUnityAdsDidStart(string go)
    {

    }
    /// <summary>
    /// Only a Finished result grants the reward; failed or skipped views give nothing.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        switch (showResult)
        {
            case ShowResult.Failed:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Finished:
                adsAward();
                break;
            default:
                break;
        }
    }
    #endregion
    public void ShowRewardeAd()
    {
        // AdsNum is incremented in adsAward, so once 9 rewards have been granted no further ad is
        // shown.
        if (Game.Instance.PlayerData.AdsNum >= 9)
            return;
        if (Game.GameMod == 3 || Game.GameMod == 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo");
            }
        }
        else
        {
            if (TGSDK.CouldShowAd("YOUR_TGSDK_SCENE_ID"))
            {
                TGSDK.ShowAd("YOUR_TGSDK_SCENE_ID");
            }
        }


    }
   
    /// <summary>
    /// 给与奖励 金币
    /// </summary>
    void adsAward()
    {
        // Grants 500 of item 1, opens the award form and sends the same list under "LevelAward",
        // then counts the view in AdsNum.
        List<Award_item> awards = new List<Award_item>();
        Award_item awardItem = new Award_item();
        awardItem.item_id = 1;
        awardItem.num = 500;
        awards.Add(awardItem);

        foreach (var item in awards)
        {
            Game.Instance.PlayerData.SetItem(item.item_id, item.num);
        }
        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Award);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", awards));

        Game.Instance.PlayerData.AdsNum++;
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("Ads", 0));
    }

    public override void Awake()
    {
        if (Game.GameMod == 1)
        {
            TGSDK.AdShowSuccessCallback = (string scene, string name) =>
            {
                Debug.Log("Finished");
                adsAward();
            };
        }
    }
    void Start()
    {
        IniAds();
    }
    void IniAds()
    {
        if (Game.GameMod == 3|| Game.GameMod == 0)
        {
            Advertisement.AddListener(this);
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        else if(Game.GameMod == 1)
        {
            TGSDK.Initialize("YOUR_TGSDK_APP_ID");
            TGSDK.PreloadAd();
        }


           
    }
}
