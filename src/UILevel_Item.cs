/*
 * Popup listing nine items, Item_2 through Item_9 plus Item_Wild, mapped to slots 0 to 8 of the
 * ItemShow, numShow, addShow and ItemnumShow arrays, so each array needs at least nine entries. An
 * item button with a count above zero sends "UseItem" with its slot on the "Item" channel and
 * closes forms. With a count of zero or less, it opens the buy popup and passes the slot in a
 * "BuyItem" message on "UI". A "UI" message with key "ItemShow" redraws the slots, and
 * "ItemShow6tip" and "ItemShowAlltip" run a new-player tutorial step.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevel_Item : BaseUIForm {
		public GameObject Item;
		public Image[] ItemShow;
		public Image[] numShow;
		public Image[] addShow;
		public Text[] ItemnumShow;
		/// <summary>
		/// True while the tutorial step is running. It stops btn_Closed from closing the form until
		/// "ItemShowAlltip" clears it.
		/// </summary>
		bool newplayerClosed;
		/// <summary>
		/// Set by "ItemShowAlltip" and never cleared in this class. After that, "ItemShow6tip" only
		/// unlocks closing and no longer hides slots.
		/// </summary>
		bool newplayerFilish;
		void Awake()
		{
			CurrentUIType.UIForms_Type = UIFormType.PopUp;
			CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
			CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		Tools.AllBulitText (gameObject);
			RigisterButtonObjectEvent("btn_Closed",
			                          delegate(GameObject p){
				// During the tutorial step the close button does nothing.
				if(!newplayerClosed){
					UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
				}
	});
		// Every item button follows this pattern, with the slot index equal to the button number
		// minus two. For example, btn_Item_2 sends 0, btn_Item_9 sends 7 and btn_Item_Wild sends
		// 8. UILevel_Item_Buy reads that index to choose its icon, price and position.
		RigisterButtonObjectEvent("btn_Item_2",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_2<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 0));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 0));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});
		RigisterButtonObjectEvent("btn_Item_3",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_3<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 1));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 1));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);	
			} 
		});
		RigisterButtonObjectEvent("btn_Item_4",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_4<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 2));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 2));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});
		RigisterButtonObjectEvent("btn_Item_5",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_5<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 3));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 3));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});
		RigisterButtonObjectEvent("btn_Item_6",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_6<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 4));
			// Only this button also sends "ItemNewPlayerTip", on a channel of the same name, when
			// its count is empty.
			MessageCenter.SendMessage ("ItemNewPlayerTip", new KeyValuesUpdate ("ItemNewPlayerTip", 0));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 4));
								UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
								UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
								}
			});
		RigisterButtonObjectEvent("btn_Item_7",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_7<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 5));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 5));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});
		RigisterButtonObjectEvent("btn_Item_8",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_8<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 6));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 6));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});
		RigisterButtonObjectEvent("btn_Item_9",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_9<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 7));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 7));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});
		RigisterButtonObjectEvent("btn_Item_Wild",
		                          delegate(GameObject p){
			if(Game.Instance.PlayerData.Item_Wild<=0){
				UIManager.GetInstanes ().ShowUIForms (Const.UI_UILevel_Item_Buy);
			MessageCenter.SendMessage ("UI", new KeyValuesUpdate ("BuyItem", 8));
			}else{
				MessageCenter.SendMessage ("Item", new KeyValuesUpdate ("UseItem", 8));
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Item);
						UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Buy);
						}
			});

		MessageCenter.AddMsgListener ("UI", delegate(KeyValuesUpdate p) {
			if(p.Key== "ItemShow"){
				UpdataItem();
			}
			// Values holds the one slot to keep visible; for example, 4 keeps ItemShow[4]
			// (btn_Item_6) and hides the other eight. Once the tutorial has finished, the message
			// only unlocks closing.
			if(p.Key== "ItemShow6tip"){
				if(newplayerFilish){
					newplayerClosed = false;
				}else{
					newplayerClosed = true;
					for (int i = 0; i < ItemShow.Length; i++) {
						if(i!=(int)p.Values){
						ItemShow[i].gameObject.SetActive(false);
						}
					}
				}
			}
			// Ends the tutorial: it unlocks closing, marks the tutorial finished and shows every
			// slot again.
			if(p.Key== "ItemShowAlltip"){
				newplayerClosed=false;
				newplayerFilish=true;
				for (int i = 0; i < ItemShow.Length; i++) {
					ItemShow[i].gameObject.SetActive(true);
				}
			}
		});

	}
	void OnEnable()
	{
		// Plays "ItemUIanim" on Item each time the form is enabled, unless that Animation is
		// already playing.
		if (!Item.GetComponent<Animation> ().isPlaying) {
			Item.GetComponent<Animation>().Play(
				
				"ItemUIanim");
		}
	}
	/// <summary>
	/// Redraws all nine slots from PlayerData. A count of zero or less shows the add marker with
	/// text 0, so negative counts also display as 0; any other count shows the number marker and
	/// the count.
	/// </summary>
	void UpdataItem(){
		if(Game.Instance.PlayerData.Item_2<=0){
			showAdd(true,0,0);
		}else{
			showAdd(false,0,Game.Instance.PlayerData.Item_2);
		}
		if(Game.Instance.PlayerData.Item_3<=0){
			showAdd(true,1,0);
		}else{
			showAdd(false,1,Game.Instance.PlayerData.Item_3);
		}
		if(Game.Instance.PlayerData.Item_4<=0){
			showAdd(true,2,0);
		}else{
			showAdd(false,2,Game.Instance.PlayerData.Item_4);
		}
		if(Game.Instance.PlayerData.Item_5<=0){
			showAdd(true,3,0);
		}else{
			showAdd(false,3,Game.Instance.PlayerData.Item_5);
		}
		if(Game.Instance.PlayerData.Item_6<=0){
			showAdd(true,4,0);
		}else{
			showAdd(false,4,Game.Instance.PlayerData.Item_6);
		}
		if(Game.Instance.PlayerData.Item_7<=0){
			showAdd(true,5,0);
		}else{
			showAdd(false,5,Game.Instance.PlayerData.Item_7);
		}
		if(Game.Instance.PlayerData.Item_8<=0){
			showAdd(true,6,0);
		}else{
			showAdd(false,6,Game.Instance.PlayerData.Item_8);
		}
		if(Game.Instance.PlayerData.Item_9<=0){
			showAdd(true,7,0);
		}else{
			showAdd(false,7,Game.Instance.PlayerData.Item_9);
		}
		if(Game.Instance.PlayerData.Item_Wild<=0){
			showAdd(true,8,0);
		}else{
			showAdd(false,8,Game.Instance.PlayerData.Item_Wild);
		}

		}
		/// <summary>
		/// The add marker and the number marker are never active together. An empty slot's icon is
		/// darkened to 0.3 grey, and a filled one is restored to white. indexl must be a valid
		/// index in all four arrays.
		/// </summary>
		void showAdd(bool add,int indexl,int itemNum=0){
		numShow [indexl].gameObject.SetActive (!add);
		addShow [indexl].gameObject.SetActive (add);
		if (add) {
			ItemShow [indexl].GetComponent<Image> ().color = new Color (0.3f, 0.3f, 0.3f, 1);
		}else{
			ItemShow [indexl].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
		}
		ItemnumShow [indexl].text = itemNum.ToString ();
		}
}
