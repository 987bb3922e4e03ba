/*
 * Popup for the two achievement tracks, stars and gold boxes. UpdataAchieve runs on enable and
 * after each claim. It reads the claimed step counts AchieveStar and AchieveGold and looks up the
 * next step's row in Data_Achieve, where star rows are keyed from 1 and gold rows from 1001. It
 * shows the current total, target and reward, and enables the claim button once the total reaches
 * the target. Claiming credits the reward as item 1, opens the award form with a "LevelAward"
 * message, bumps the step count, refreshes the popup and sends "AchieveHong" so the main UI badge
 * updates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class UIMainCity_Achieve : BaseUIForm
{
    public Text StarNum, StarNumTarget, StarNumAward, GoldNum, GoldNumTarget, GoldNumAward;
    public Button Starbtn, Goldbtn;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
        Tools.AllBulitText(gameObject);

        RigisterButtonObjectEvent("btn_Closed", (p) =>
        {
            UIManager.GetInstanes().CloseUIForms(Const.UI_UIMainCity_Achieve);
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        // Registered by the object name "Sartbtn", while the check below reads the Starbtn field,
        // so both must be the same button.
        RigisterButtonObjectEvent("Sartbtn", (p) =>
        {
            if (Starbtn.interactable)
            {
                List<Award_item> awarditem = new List<Award_item>();
                Award_item item = new Award_item();
                item.item_id = 1;
                // The amount is read back from the label that UpdataAchieve filled, so the label
                // must hold a plain integer.
                item.num = int.Parse(StarNumAward.text);
                awarditem.Add(item);
                foreach (Award_item item2 in awarditem)
                {
                    Singleton<Game>.Instance.PlayerData.SetItem(item2.item_id, item2.num);
                }
                UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Award);
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", awarditem));
                // Bumped after crediting, so the refresh below shows the following row; for
                // example, AchieveStar going from 0 to 1 moves from Data_Achieve[1] to
                // Data_Achieve[2].
                Singleton<Game>.Instance.PlayerData.AchieveStar++;
                UpdataAchieve();
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("AchieveHong", 0));
                Singleton<Game>.Instance.Audio.PlaySound("button");
            }
        });
        RigisterButtonObjectEvent("Goldbtn", (p) =>
        {
            if (Goldbtn.interactable)
            {
                List<Award_item> awarditem = new List<Award_item>();
                Award_item item = new Award_item();
                item.item_id = 1;
                item.num = int.Parse(GoldNumAward.text);
                awarditem.Add(item);
                foreach (Award_item item2 in awarditem)
                {
                    Singleton<Game>.Instance.PlayerData.SetItem(item2.item_id, item2.num);
                }
                UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Award);
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", awarditem));
                Singleton<Game>.Instance.PlayerData.AchieveGold++;
                UpdataAchieve();
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("AchieveHong", 0));
                Singleton<Game>.Instance.Audio.PlaySound("button");
            }
        });

    }
    private void OnEnable()
    {
        UpdataAchieve();
    }
    /// <summary>
    /// The step limits come from the level field of each track's first row. Labels and buttons are
    /// updated only while the claimed count is at most that limit.
    /// </summary>
    private void UpdataAchieve()
    {
        int g = Singleton<Game>.Instance.PlayerData.AchieveGold;
        int s = Singleton<Game>.Instance.PlayerData.AchieveStar;
        int goldmax = Singleton<Game>.Instance.StaticData.Data_Achieve[1001].level;
        int starmax = Singleton<Game>.Instance.StaticData.Data_Achieve[1].level;
        if (g <= goldmax)
        {
            // Gold step g maps to key 1001+g, so g=0 reads 1001 and g=2 reads 1003.
            Achievedata goldata = Singleton<Game>.Instance.StaticData.Data_Achieve[g + 1001];
            GoldNum.text = Singleton<Game>.Instance.PlayerData.GetLevelGoldBoxAll().ToString();
            GoldNumTarget.text = goldata.target.ToString();
            GoldNumAward.text = goldata.num.ToString();
            if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBoxAll() >= goldata.target)
            {
                Goldbtn.interactable=true;
            }
            else
            {
                Goldbtn.interactable = false;
            }

        }
        if(s<=starmax)
        {
            Achievedata stardata = Singleton<Game>.Instance.StaticData.Data_Achieve[s + 1];
            StarNum.text = Singleton<Game>.Instance.PlayerData.GetLevelSartAll().ToString();
            StarNumTarget.text = stardata.target.ToString();
            StarNumAward.text = stardata.num.ToString();
            if (Singleton<Game>.Instance.PlayerData.GetLevelSartAll() >= stardata.target)
            {
                Starbtn.interactable = true;
            }
            else
            {
                Starbtn.interactable = false;
            }
        }
    }
}
