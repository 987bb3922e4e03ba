/*
 * Start screen that hides other forms. btn_Enter loads scene 2 through Game.Instance.LoadScene,
 * and the button named "liao" calls Game.Instance.Newdata.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILogon : BaseUIForm {

	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.Normal;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		Tools.AllBulitText(gameObject);

		RigisterButtonObjectEvent("btn_Enter",
		                          delegate(GameObject p){
			Game.Instance.LoadScene(2);

		});

			RigisterButtonObjectEvent("liao",
			                          delegate(GameObject p){
			Game.Instance.Newdata();
		});
		
	}
}
