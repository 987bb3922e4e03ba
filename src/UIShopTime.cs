/*
 * Shows a timed bundle offer: the stored Libao value, 1 to 3, picks which bundle's contents and
 * buy button appear. A countdown runs to five hours after LibaoTime. A completed purchase
 * announces the bundle index, grants that bundle's award list, opens the award form and clears
 * Libao to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIShopTime : BaseUIForm
{
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_Closed", delegate (GameObject p)
        {
            UIManager.GetInstanes().CloseUIForms(Const.UI_UIShopTime);
            Game.Instance.Audio.PlaySound("button");
        });
    }
    /// <summary>
    /// Displayed contents per bundle, indexed by Libao minus 1; the award actually granted comes
    /// from Tools.GetAward_item, and these arrays are not linked to it.
    /// </summary>
    int[] golds = new int[] { 15000, 35000, 80000 };
    int[] itemcards = new int[] { 10,20,30 };
    int[] undos = new int[] { 2,2,3};
    int[] wildcards = new int[] { 2,2,3 };
    public Text Textgolds;
    public Text Textitemcards;
    public Text Textundos;
    public Text Textwildcards;
    public Text time;
    public Transform btn1;
    public Transform btn2;
    public Transform btn3;
    private void OnEnable()
    {
        int id = Game.Instance.PlayerData.Libao;
        btn1.gameObject.SetActive(false);
        btn2.gameObject.SetActive(false);
        btn3.gameObject.SetActive(false);
        // Libao 0 means no bundle: all buttons stay hidden and the texts keep their previous
        // values.
        if (id == 0)
        {
            return;
        }
        Textgolds.text = golds[id-1].ToString();
        Textitemcards.text = itemcards[id - 1].ToString();
        Textundos.text = undos[id - 1].ToString();
        Textwildcards.text = wildcards[id - 1].ToString();
        if (id==1)
        {
            btn1.gameObject.SetActive(true);
        }
        if (id == 2)
        {
            btn2.gameObject.SetActive(true);
        }
        if (id == 3)
        {
            btn3.gameObject.SetActive(true);
        }


    }

    private void Update()
    {
        // LibaoTime is parsed every frame; the remaining time is that moment plus 5 hours minus
        // now, shown unpadded, so 1 h 5 min 3 s reads "1:5:3", and any whole days are not shown.
        DateTime dt = Convert.ToDateTime(Game.Instance.PlayerData.LibaoTime);
        DateTime dtNow = System.DateTime.Now;
        dt = dt.AddHours(5);
        TimeSpan ts1 = dt.Subtract(dtNow);
        time.text = ts1.Hours + ":" +ts1.Minutes + ":" +ts1.Seconds;
    }
    public void PurchaseCompleteGold01(Product id)
    {
        Debug.Log(1);
        MessageCenter.SendMessage("Libao", new KeyValuesUpdate("PurchaseComplete", 0));
        AwardGold(0);
        // Cleared after the award, so the next OnEnable finds no bundle and hides every buy
        // button.
        Game.Instance.PlayerData.Libao = 0;
    }
    public void PurchaseCompleteGold02(Product id)
    {
        Debug.Log(2);
        MessageCenter.SendMessage("Libao", new KeyValuesUpdate("PurchaseComplete", 1));
        AwardGold(1);
        Game.Instance.PlayerData.Libao = 0;
    }
    public void PurchaseCompleteGold03(Product id)
    {
        Debug.Log(3);
        MessageCenter.SendMessage("Libao", new KeyValuesUpdate("PurchaseComplete", 2));
        AwardGold(2);
        Game.Instance.PlayerData.Libao = 0;
    }
    public void PurchaseFailed(Product id)
    {
    }

    void AwardGold(int id)
    {
        // Award ids are 50000 plus the bundle index, e.g. 50001 for the second bundle.
        List<Award_item> Aldatas = Tools.GetAward_item(50000+ id);

        foreach (var it in Aldatas)
        {
            Game.Instance.PlayerData.SetItem(it.item_id, it.num);

        }
        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Award);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", Aldatas));
    }
}
