/*
 * Full-screen form that hides other forms and swaps the sprite of its child "BG" on a "Level_BG"
 * message. For example, a value of 3 loads the Sprite at Const.LEVEL_BG + "BG_3" from Resources.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevel_Map : BaseUIForm {


	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.Normal;
		CurrentUIType.UIForms_ShowMode =UIFormShowMode.HideOther;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
			MessageCenter.AddMsgListener ("Level_BG", delegate(KeyValuesUpdate p) {
			string BGL="BG_"+p.Values.ToString();
			string BGPath=Const.LEVEL_BG+BGL;
			transform.Find("BG").GetComponent<Image>().sprite=Resources.Load(BGPath,typeof(Sprite)) as Sprite;
			
		});
	}

}
