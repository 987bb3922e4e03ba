/*
 * Fixed tip panel driven by "UI" messages. "NewPlayerTip" sets the tip text from Tools.BulitText;
 * "NewTip" also shows the panel and its close button. "ClosedNewPlayerTip" closes the panel, and
 * "NewPlayerTipEF" lights one of six effect objects.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevel_Tile : BaseUIForm {
	public Text textTip;
	public GameObject btn_Closed;
		public GameObject EF1;
		public GameObject EF2;
		public GameObject EF3;
		public GameObject EF4;
		public GameObject EF5;
		public GameObject EF6;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.Fixed;
		CurrentUIType.UIForms_ShowMode =UIFormShowMode.Normal;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		RigisterButtonObjectEvent("btn_Closed",
		                          delegate(GameObject p){
			UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Tile);
		});

		MessageCenter.AddMsgListener("UI",delegate(KeyValuesUpdate p){
			if(p.Key=="NewPlayerTip"){
				textTip.text=Tools.BulitText((int)p.Values);
			
			}
			if(p.Key=="NewTip"){
				UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Tile);
				textTip.text=Tools.BulitText((int)p.Values);
				btn_Closed.SetActive(true);
			}
			if(p.Key=="ClosedNewPlayerTip"){
				UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Tile);
				
			}
			// Clears all six effects, then turns on the one matching a value from 1 to 6; for
			// example, 3 leaves only EF3 active. Any other value leaves none active.
			if(p.Key=="NewPlayerTipEF"){
				EF1.SetActive(false);
				EF2.SetActive(false);
				EF3.SetActive(false);
				EF4.SetActive(false);
				EF5.SetActive(false);
				EF6.SetActive(false);
				switch((int)p.Values){
				case 1:EF1.SetActive(true);
					break;
				case 2:EF2.SetActive(true);
					break;
				case 3:EF3.SetActive(true);
					break;
				case 4:EF4.SetActive(true);
					break;
				case 5:EF5.SetActive(true);
					break;
				case 6:EF6.SetActive(true);
					break;
				default:break;
				}
				
			}
		});

	
	}
	void OnEnable()
	{
		// Each time the panel is enabled, it starts with every effect hidden.
		EF1.SetActive(false);
		EF2.SetActive(false);
		EF3.SetActive(false);
		EF4.SetActive(false);
		EF5.SetActive(false);
		EF6.SetActive(false);
	}

}
