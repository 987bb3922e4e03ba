/*
 * Half-transparent popup for buying an undo. btn_Buy sends "BuyUndo" with value 0 on the "Item"
 * channel, and btn_Closed closes this form. Both buttons play the "button" sound.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevel_Undo_Buy : BaseUIForm {
	public Transform item;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
		Tools.AllBulitText (gameObject);
		RigisterButtonObjectEvent("btn_Closed",
		                          delegate(GameObject p){
			UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Undo_Buy);
				Game.Instance.Audio.PlaySound("button");
			
		});
		// Buying leaves this form open; only btn_Closed closes it.
		RigisterButtonObjectEvent("btn_Buy",
		                          delegate(GameObject p){
			
			MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("BuyUndo", 0));
				Game.Instance.Audio.PlaySound("button");
		});
	
		MessageCenter.AddMsgListener ("UI", delegate(KeyValuesUpdate p) {

		});
	}
	void OnEnable()
	{

	}
}
