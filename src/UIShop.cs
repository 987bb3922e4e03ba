/*
 * Coin shop popup whose purchase-complete callbacks each credit a fixed coin pack. Mask is shown
 * when a purchase starts and hidden on failure or award.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIShop : BaseUIForm
{
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_Closed", delegate (GameObject p)
        {
            // While Game.GameMod is 1 the form stays open, though the button sound still plays.
            if (Game.GameMod!=1)
            {
                UIManager.GetInstanes().CloseUIForms(Const.UI_UIShop);
            }
            Game.Instance.Audio.PlaySound("button");
        });

    }

    /// <summary>
    /// Coin amounts per pack, indexed 0 to 5 by the PurchaseCompleteGold01 to 06 callbacks.
    /// </summary>
    int[] golds = new int[] { 5000, 12500, 37500, 87500, 215250, 562500 };

    public Transform Mask;
    public void PurchaseCompleteGold01(Product id)
    {
        AwardGold(0);
    }
    public void PurchaseCompleteGold02(Product id)
    {
        AwardGold(1);
    }
    public void PurchaseCompleteGold03(Product id)
    {
        AwardGold(2);
    }
    public void PurchaseCompleteGold04(Product id)
    {
        AwardGold(3);
    }
    public void PurchaseCompleteGold05(Product id)
    {
        AwardGold(4);
    }
    public void PurchaseCompleteGold06(Product id)
    {
        AwardGold(5);
    }
    public void PurchaseFailed()
    {
        Mask.gameObject.SetActive(false);
    }
    public void PurchStart()
    {
        Mask.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the mask, adds golds[id] as item 1, which SetItem maps to Coins, and opens the award
    /// form, sending it the same list under "LevelAward". Example: AwardGold(2) adds 37500 coins.
    /// </summary>
    void AwardGold(int id)
    {
        Mask.gameObject.SetActive(false);
        List<Award_item> Aldatas = new List<Award_item>();
        Award_item item = new Award_item();
        item.item_id = 1;
        item.num = golds[id];
        Aldatas.Add(item);

        foreach (var it in Aldatas)
        {
            Game.Instance.PlayerData.SetItem(it.item_id, it.num);

        }
        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Award);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", Aldatas));
    }
}
