using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Gold box popup: the boxes Box_9000..Box_9007 (only as many as the box holds items), of which
/// the player opens one; then every box shows its item and the popup closes by itself.
/// </summary>
public class UILevel_Box_Award : BaseUIForm {
	public Transform itemPlane;
	void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
		Tools.AllBulitText (gameObject);
		// The number after '_' is the slot LevelControl answers with the box contents.
		RigisterAllButton("Box", delegate(GameObject p){
			MessageCenter.SendMessage ("Card", new KeyValuesUpdate ("onClickAwardBox", int.Parse(p.name.Split('_')[1])));
		});
		MessageCenter.AddMsgListener ("UI", delegate(KeyValuesUpdate p) {
			// The items of the box, shown in random order; one box a item.
			if(p.Key== "GoldBox"){
				List<Award_item> items = p.Values as List<Award_item>;
				foreach (int i in Tools.RandListInt(items.Count)) {
					items[i].ShowItem(items[i], itemPlane);
				}
				// The big-prize marks are active in the view only so that their text is filled.
				for (int i = 0; i < 8; i++) {
					Transform box = UnityHelps.FindTheChild(gameObject, "Box_" + (9000 + i));
					box.gameObject.SetActive(i < items.Count);
					box.Find("Text_121001").gameObject.SetActive(false);
				}
			}
			if(p.Key== "ClosedAwardBox"){
				StartCoroutine(waitClosed((float)p.Values));
			}
		});
		// [slot, item_id, num, 1 opened / 3 other, 1 big / 0]: the opened box stays bright, the
		// others are dimmed, and the big prize is marked.
		MessageCenter.AddMsgListener ("AwardBox", delegate(KeyValuesUpdate p) {
			List<int> box = p.Values as List<int>;
			Transform t = UnityHelps.FindTheChild(gameObject, "Box_" + box[0]);
			Award_item item = new Award_item();
			item.item_id = box[1];
			item.num = box[2];
			item.ShowItem(item, t);
			if (box[3] != 1) {
				t.GetComponent<Image>().color = new Color (0.3f, 0.3f, 0.3f, 1);
			}
			t.Find("Text_121001").gameObject.SetActive(box[4] == 1);
		});
	}
	IEnumerator waitClosed(float time) {
		yield return new WaitForSeconds(time);
		UIManager.GetInstanes ().CloseUIForms (Const.UI_UILevel_Box_Award);
	}
}
