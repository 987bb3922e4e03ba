/*
 * Sets up the level board as a plain, non-popup form and then only relays. Its three buttons send
 * "Undo", open the item form or send "LightPower", and a "UI" listener writes each value the level
 * sends into the matching text, bar, star or box. The coin count is read once, from the player
 * data, when the form wakes.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The level's board: score, stars, hand count, undo counts, light power, the power bars with their
/// boxes, and coins. LevelControl sits on this view, so the level starts with the form; the cards go
/// under its "Level" node and the effects under "Effect".
/// </summary>
public class UILevel : BaseUIForm {
	public Text Score;
	public Text HandNum;
	public Text UndoFree;
	public Text UndoNum;
	public Text LightPower;
	public Text Coins;
	public Text Tip;
	public Text[] goldbox;      //三个箱子还差的能量
	public Image[] Power;       //三段能量条
	public GameObject[] Stars;
	public GameObject[] Box;    //已满的箱子
	public GameObject BigBox;   //第一次可得大宝箱
	public Button btn_Undo;
	public GameObject btn_Item;
	public GameObject btn_LightPower;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.Normal;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		Tools.AllBulitText(gameObject);
		// Read only here; later coin counts arrive as "ConisShow".
		Coins.text = Singleton<Game>.Instance.PlayerData.Coins.ToString();
		RigisterButtonObjectEvent("btn_Undo", p => {
			MessageCenter.SendMessage("Undo", new KeyValuesUpdate("Undo", 0));
		});
		RigisterButtonObjectEvent("btn_Item", p => {
			UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Item);
			MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShow", 0));
		});
		RigisterButtonObjectEvent("btn_LightPower", p => {
			MessageCenter.SendMessage("LightPower", new KeyValuesUpdate("UseLightPower", 0));
		});
		// Each case casts Values to its own type, so senders must box an int for Star and BoxShow,
		// a float for the Power keys and a bool for inigoldbox.
		MessageCenter.AddMsgListener("UI", p => {
			switch (p.Key) {
			case "Score": Score.text = p.Values.ToString(); break;
			case "Star":
				for (int i = 0; i < Stars.Length; i++) {
					// Value 2 turns the first two stars on and the rest off.
					Stars[i].SetActive(i < (int)p.Values);
				}
				break;
			case "HandNum": HandNum.text = p.Values.ToString(); break;
			case "UndoNum": //"免费,储存"
				// For "1,3", 1 goes to the free undo count and 3 to the stored count.
				string[] undo = p.Values.ToString().Split(',');
				UndoFree.text = undo[0];
				UndoNum.text = undo[1];
				break;
			case "UndoReady": btn_Undo.interactable = true; break;
			case "UndoLock": btn_Undo.interactable = false; break;
			// Value 4 shows "4/" followed by Const.int_LightPowerMax.
			case "LightPowerScore": LightPower.text = p.Values + "/" + Const.int_LightPowerMax; break;
			case "LPClosed": btn_LightPower.SetActive(false); break;
			case "ItemShowClosed": btn_Item.SetActive(false); break;
			case "ItemShowOpen": btn_Item.SetActive(true); break;
			// fillAmount runs from 0 to 1; each of the three keys fills one bar.
			case "Power": Power[0].fillAmount = (float)p.Values; break;
			case "Power1": Power[1].fillAmount = (float)p.Values; break;
			case "Power2": Power[2].fillAmount = (float)p.Values; break;
			case "goldbox1": goldbox[0].text = p.Values.ToString(); break;
			case "goldbox2": goldbox[1].text = p.Values.ToString(); break;
			case "goldbox3": goldbox[2].text = p.Values.ToString(); break;
			case "inigoldbox": BigBox.SetActive((bool)p.Values); break;
			// Box numbers start at 1, so 1 shows Box[0]; nothing here hides a box again.
			case "BoxShow": Box[(int)p.Values - 1].SetActive(true); break;
			case "CardUnLock": Tip.text = Tools.BulitText(120010); break;
			case "KeeperUnLock": Tip.text = Tools.BulitText(120011); break;
			case "ConisShow": Coins.text = p.Values.ToString(); break;
			}
		});
	}
}
