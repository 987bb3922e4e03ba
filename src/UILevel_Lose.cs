/*
 * Lose popup that plays "LoseUIAnim" on BG when enabled, unless it is already playing.
 * btn_LoseClosed loads scene 2 and btn_LoseReturn loads scene 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel_Lose : BaseUIForm {
	public Image BG;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		// Uses the Normal show mode, where the other popups here use ReverseChange.
		CurrentUIType.UIForms_ShowMode =UIFormShowMode.Normal;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		Tools.AllBulitText (gameObject);
		RigisterButtonObjectEvent("btn_LoseClosed",
		                          delegate(GameObject p){
			Game.Instance.LoadScene(2);
		});
		RigisterButtonObjectEvent("btn_LoseReturn",
		                          delegate(GameObject p){
			Game.Instance.LoadScene(3);
		
		});

	}
	void OnEnable()
	{
		if (!BG.GetComponent<Animation> ().isPlaying) {
			BG.GetComponent<Animation>().Play("LoseUIAnim");
		}
	}
}
