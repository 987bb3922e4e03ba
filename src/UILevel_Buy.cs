using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Out of moves popup: 5 more hand cards for 1000 coins (LevelControl pays and deals them, then
/// sends "CloseBuy"), an item, or giving up, which opens the lose popup.
/// </summary>
public class UILevel_Buy : BaseUIForm {
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
		Tools.AllBulitText(gameObject);
		RigisterButtonObjectEvent("btn_Buy", p => {
			MessageCenter.SendMessage("Buy", new KeyValuesUpdate("Card", 0));
			Game.Instance.Audio.PlaySound("button");
		});
		RigisterButtonObjectEvent("btn_Item", p => {
			UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Item);
		});
		RigisterButtonObjectEvent("btn_Closed", p => { //放弃
			UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Buy);
			UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Lose);
		});
		MessageCenter.AddMsgListener("UI", p => {
			if (p.Key == "CloseBuy") {
				UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Buy);
			}
		});
	}
}
