/*
 * Popup offering one item for sale. A "UI" message with key "BuyItem" chooses the item's index,
 * icon, price text and panel position. btn_Buy sends "BuyItem" with that index on the "Item"
 * channel and then broadcasts "ItemShowAlltip" to end the new-player tutorial. While
 * "ItemShow6tip" has locked the form, btn_Closed only plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevel_Item_Buy : BaseUIForm {
	public GameObject Item;
	public Image ItemImage;
	public Image BG;
	/// <summary>
	/// Index from the latest "BuyItem" message. It also indexes ImageIndex, so ImageIndex must hold
	/// a sprite for each index sent.
	/// </summary>
	int ItemNum;
	public Text cost;
	public Sprite[] ImageIndex;
	bool newplayerClosed;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		Tools.AllBulitText (gameObject);
		RigisterButtonObjectEvent("btn_Closed",
		                          delegate(GameObject p){
			if(!newplayerClosed){
				UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item_Buy);
				UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
				}
				Game.Instance.Audio.PlaySound("button");
		});
		RigisterButtonObjectEvent("btn_Buy",
		                          delegate(GameObject p){
			MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("BuyItem", ItemNum));
			Game.Instance.Audio.PlaySound("button");
			newplayerClosed =false;
			MessageCenter.SendMessage ("ItemNewPlayerTip", new KeyValuesUpdate ("ItemNewPlayerTip", 0));
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("ItemShowAlltip", 0));
			Debug.Log("ItemShowAlltip");
		});

		MessageCenter.AddMsgListener ("UI", delegate(KeyValuesUpdate p) {
			if(p.Key== "BuyItem"){
				// Regular items step 100 right per index from -500 and drop 100 on odd indices;
				// for example, index 3 gives (-200, -400) at price 750. Index 8 sits at (400,
				// -300) with price 2000.
				float x=-500f;
				float y=-300f;
				ItemNum=(int)p.Values;
				if(ItemNum==8){
					x=400;
					cost.text="2000";
				}else{
					
				x+=ItemNum*100f;
				y-=(ItemNum%2)*100f;
					cost.text="750";
				}
				Item.GetComponent<RectTransform>().localPosition=new Vector3(x,y,0f);
				ItemImage.GetComponent<Image>().sprite=ImageIndex[ItemNum];
			}
			if(p.Key== "ItemShow6tip"){
				newplayerClosed =true;
			}

		});
	}
	void OnEnable()
	{
		if (!ItemImage.GetComponent<Animation> ().isPlaying) {
			ItemImage.GetComponent<Animation>().Play(
				
				"ItemBuyAnim");
		}
		if (!BG.GetComponent<Animation> ().isPlaying) {
			BG.GetComponent<Animation>().Play(
								"ItemBuyBGAnim");
		}

	}
}
