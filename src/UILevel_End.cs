/*
 * Popup shown at the end of a level. It fills in the score and star images from a "UI" message
 * with key "EndWin", and plays the "Win" sound each time it is enabled. Both of its buttons load
 * scene 2 through Game.Instance.LoadScene.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevel_End : BaseUIForm {
	public Image star01;
	public Image star02;
	public Image star03;
	public Text Score;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;

		Tools.AllBulitText (gameObject);
		RigisterButtonObjectEvent("btn_Return",delegate(GameObject p){
			Game.Instance.LoadScene(2);
		});
		RigisterButtonObjectEvent("btn_Next",delegate(GameObject p){
			Game.Instance.LoadScene(2);
		});
		// Values must read "score,stars", for example "1200,2". The first field becomes the Score
		// text. The second is parsed with int.Parse, and in that example it swaps the first two
		// star images to the sprite of the loaded "Atlas/Item/item_7" prefab.
		MessageCenter.AddMsgListener("UI",delegate(KeyValuesUpdate p){
			if(p.Key=="EndWin"){
				Score.text=p.Values.ToString().Split(',')[0];
				int  starS=int.Parse(p.Values.ToString().Split(',')[1]);
				if(starS>=1){
					star01.GetComponent<Image>().sprite= Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
				}
				if(starS>=2){
					star02.GetComponent<Image>().sprite= Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
				}
				if(starS>=3){
					star03.GetComponent<Image>().sprite= Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
				}

			}
		});
	}
	void OnEnable()
	{
		Game.Instance.Audio.PlaySound ("Win");
	}
}
