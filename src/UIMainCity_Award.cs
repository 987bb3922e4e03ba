/*
 * Popup that lists the items of a reward. It listens on "UI" for "LevelAward" and has each
 * Award_item draw itself under itemPlane, which OnEnable empties first. The OK button closes this
 * form and UIShopTime. It also sends "ConisShow" with the coin count so the main UI refreshes its
 * coin label, and, when NewLevel is set, "ShowAwardicon" so the map redraws its award icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class UIMainCity_Award : BaseUIForm
{
    public Transform itemPlane;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_OK", (p) =>
        {
            UIManager.GetInstanes().CloseUIForms(Const.UI_UIMainCity_Award);
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ConisShow", Singleton<Game>.Instance.PlayerData.Coins));
            if (Singleton<Game>.Instance.NewLevel)
            {
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("ShowAwardicon", 0));
            }
            UIManager.GetInstanes().CloseUIForms(Const.UI_UIShopTime);
            Singleton<Game>.Instance.Audio.PlaySound("gold");
        });
        MessageCenter.AddMsgListener("UI", LevelAward);
    }
    private void OnEnable()
    {
        // Clears the previous award's item icons so each reward shows only its own items. They are
        // destroyed at the end of the frame, so they are also detached at once.
        foreach (Transform icon in itemPlane)
        {
            Destroy(icon.gameObject);
        }
        itemPlane.DetachChildren();
    }
    private void LevelAward(KeyValuesUpdate p)
    {
        if (p.Key == "LevelAward")
        {
            // The payload is cast with as; the senders in this document pass a List<Award_item>.
            List<Award_item> awarditem = p.Values as List<Award_item>;
            foreach (Award_item item in awarditem)
            {
                item.ShowItem(item, itemPlane);
            }
        }
    }
}
