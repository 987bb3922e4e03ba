/*
 * The main-city level map. Awake sets the form as a normal form that hides others and wires every
 * "Level_N" button. Start colours the buttons by progress, places the selection marker, redraws
 * the icons of unclaimed awards and may play the new-star animation. Pressing a level stores N in
 * the shared Game.SeletLevel, then either grants that level's pending award or opens the
 * level-select popup. After a new level is reached, Start advances SeletLevel and Autonextlevel
 * slides the marker while SeletLock blocks presses until a coroutine opens the popup. A
 * "ShowAwardicon" message on the "UI" channel redraws the award icons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class UIMainCity : BaseUIForm
{
    /// <summary>
    /// Parent of the level buttons. Each child must be named "Level_N", because the text after the
    /// underscore is parsed with int.Parse as the level index.
    /// </summary>
    public Transform levelList;
    public Transform SeletLevel;
    /// <summary>
    /// Set by Autonextlevel and cleared by its coroutines once the popup is shown; while it is
    /// true, level presses are ignored.
    /// </summary>
    private bool SeletLock = false;

    /// <summary>
    /// Seconds to wait before the popup after the automatic advance. Start adds one when the star
    /// animation has played, so the wait becomes 2 s instead of 1 s.
    /// </summary>
    private float _playtime = 1f;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);

        // Press handler, for example for "Level_4": disabled buttons and presses during the
        // automatic advance return at once, and otherwise index 4 becomes the selected level. If
        // level 4's table award is nonzero and not yet claimed, it is granted and the icons are
        // redrawn instead of opening the popup. In both cases the marker moves to the button.
        RigisterAllButton("Level", (p) => 
        {
            if (!p.GetComponent<Button>().interactable||SeletLock)
                return;
            int index = int.Parse(p.name.Split('_')[1]);
            Singleton<Game>.Instance.SeletLevel = index;
            if (!Singleton<Game>.Instance.PlayerData.GetLevelAward(index)&&Singleton<Game>.Instance.StaticData.Data_level[index].level_Award != 0)
            {
                AwardLevel(index);
                Awardicon();
            }
            else
            {
                UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Selet);
            }
            SeletAnim(index);
        });
        MessageCenter.AddMsgListener("UI", (p) =>
        {
            if (p.Key == "ShowAwardicon")
            {
                Awardicon();
            }
        });
    }
    private void Start()
    {
        levelbtntype();
        Awardicon();
        // With SeletLevel 5 and LastLevel 20 the scrollbar value is (5-1)/20 = 0.2. The 1f factor
        // makes this a float division, since integer division would give 0.
        gameObject.transform.Find("Scrollbar").GetComponent<Scrollbar>().value = (Singleton<Game>.Instance.SeletLevel-1)*1f/Singleton<Game>.Instance.LastLevel;

        // After a fresh score, each star earned on the selected level scales down from 20x and
        // drops from 100 units above. The durations are 0.3, 0.35 and 0.4 s, so the stars land one
        // after another. NewScore is then cleared so the animation plays only once.
        if (Singleton<Game>.Instance.NewScore)
        {
            Transform targetLevel = UnityHelps.FindTheChild(levelList.gameObject, "Level_" + Singleton<Game>.Instance.SeletLevel.ToString());
            Transform start01 = targetLevel.Find("start01");
            Transform start02 = targetLevel.Find("start02");
            Transform start03 = targetLevel.Find("start03");
            int star = Singleton<Game>.Instance.PlayerData.GetLevelStar(Singleton<Game>.Instance.SeletLevel);
            if (star >= 1)
            {
                Hashtable args = new Hashtable();
                args.Add("x", 20f);
                args.Add("y", 20f);
                args.Add("time", 0.3f);
                args.Add("easeType", iTween.EaseType.spring);
                iTween.ScaleFrom(start01.gameObject, args);
                iTween.MoveFrom(start01.gameObject, new Vector3(start01.localPosition.x, start01.localPosition.y + 100f, 0), 0.3F);
            }
            if (star >= 2)
            {
                Hashtable args = new Hashtable();
                args.Add("x", 20f);
                args.Add("y", 20f);
                args.Add("time", 0.35f);
                args.Add("easeType", iTween.EaseType.spring);
                iTween.ScaleFrom(start02.gameObject, args);
                iTween.MoveFrom(start02.gameObject, new Vector3(start02.localPosition.x, start02.localPosition.y + 100f, 0), 0.35F);
            }
            if (star >= 3)
            {
                Hashtable args = new Hashtable();
                args.Add("x", 20f);
                args.Add("y", 20f);
                args.Add("time", 0.4f);
                args.Add("easeType", iTween.EaseType.spring);
                iTween.ScaleFrom(start03.gameObject, args);
                iTween.MoveFrom(start03.gameObject, new Vector3(start03.localPosition.x, start03.localPosition.y + 100f, 0), 0.4F);
            }
            Singleton<Game>.Instance.NewScore = false;
            _playtime++;
        }

        // The automatic advance runs only when the selected level is the one just below MaxLevel
        // and NewLevel is set. For example, with MaxLevel 6 and SeletLevel 5 the selection moves
        // to 6. NewLevel is not cleared here; the start button of UIMainCity_Selet clears it.
        if (Singleton<Game>.Instance.SeletLevel == Singleton<Game>.Instance.PlayerData.MaxLevel - 1 && Singleton<Game>.Instance.NewLevel)
        {
            Singleton<Game>.Instance.SeletLevel++;
            Autonextlevel(Singleton<Game>.Instance.SeletLevel);
        }
    }
    /// <summary>
    /// Locks input, puts the marker on the previous level's button using world positions, then
    /// tweens it to the new level over 1 s. After _playtime seconds the popup opens. If the new
    /// level has an unclaimed award, YieldLevelAward also grants it.
    /// </summary>
    private void Autonextlevel(int newlevel)
    {
        SeletLock = true;
         //新关卡动画
        string oldlevelname = "Level_" + (newlevel-1).ToString();
        Transform oldlevel = levelList.Find(oldlevelname);
        SeletLevel.gameObject.transform.position = oldlevel.position;
        string newlevelname = "Level_" + newlevel;
        Transform newlevelt = levelList.Find(newlevelname);
        iTween.MoveTo(SeletLevel.gameObject, new Vector3(newlevelt.position.x, newlevelt.position.y, 0), 1f);

        //出选关界面
        if (Singleton<Game>.Instance.StaticData.Data_level[newlevel].level_Award == 0 || Singleton<Game>.Instance.PlayerData.GetLevelAward(newlevel))
        {
            StartCoroutine(YieldSeletLevel(_playtime));
        }
        else
        {
            StartCoroutine(YieldLevelAward(newlevel, _playtime));
        }
    }
    /// <summary>
    /// Places the marker at once by copying localPosition. This lines up only while the marker and
    /// the buttons share the same local space.
    /// </summary>
    private void SeletAnim(int levelIndex)
    {
        string targetLevelName = "Level_" + levelIndex;
        Transform targetLevel = levelList.Find(targetLevelName);
        SeletLevel.localPosition = targetLevel.localPosition;
    }
    /// <summary>
    /// Each button with index up to MaxLevel is enabled and shows its three star images; the first
    /// `star` of them get the item_7 sprite. For example, 2 stars swaps start01 and start02, while
    /// start03 keeps its prefab sprite. The gold image shows when the level's gold box is set.
    /// Higher levels are disabled with their stars hidden, and the selected level's button gets the
    /// marker.
    /// </summary>
    private void levelbtntype()
    {
        int maxlevel = Singleton<Game>.Instance.PlayerData.MaxLevel;
        foreach (Transform item in levelList)
        {
            int levelindex = int.Parse(item.name.Split('_')[1]);
            if (levelindex <= maxlevel)
            {
                item.GetComponent<Button>().interactable = true;
                int star = Singleton<Game>.Instance.PlayerData.GetLevelStar(levelindex);
                UnityHelps.FindTheChild(item.gameObject, "start01").GetComponent<Image>().enabled = true;
                UnityHelps.FindTheChild(item.gameObject, "start02").GetComponent<Image>().enabled = true;
                UnityHelps.FindTheChild(item.gameObject, "start03").GetComponent<Image>().enabled = true;
                if (star >= 1)
                {
                    UnityHelps.FindTheChild(item.gameObject, "start01").GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if (star >= 2)
                {
                    UnityHelps.FindTheChild(item.gameObject, "start02").GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if (star >= 3)
                {
                    UnityHelps.FindTheChild(item.gameObject, "start03").GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBox(levelindex))
                {
                    UnityHelps.FindTheChild(item.gameObject, "gold").GetComponent<Image>().enabled = true;
                }
            }
            else
            {
                item.GetComponent<Button>().interactable = false;
                UnityHelps.FindTheChild(item.gameObject, "start01").GetComponent<Image>().enabled = false;
                UnityHelps.FindTheChild(item.gameObject, "start02").GetComponent<Image>().enabled = false;
                UnityHelps.FindTheChild(item.gameObject, "start03").GetComponent<Image>().enabled = false;
            }
            if (Singleton<Game>.Instance.SeletLevel == levelindex)
            {
                SeletAnim(Singleton<Game>.Instance.SeletLevel);
            }
        }
    }
    /// <summary>
    /// Rebuilds the icons under the canvas's AwardList. First it clears the old ones. Then, for
    /// each level whose table award is nonzero and unclaimed, it loads an Award prefab, sets its
    /// sprite from that award's icon number and places it on the matching button.
    /// </summary>
    private void Awardicon()
    {
        Transform awardlist = UnityHelps.FindTheChild(GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS), "AwardList");
        foreach (Transform item in awardlist)
        {
            if (item == null)
                break;
            Destroy(item.gameObject);
        }
        
        foreach (int key in Singleton<Game>.Instance.StaticData.Data_level.Keys)
        {
            if (Singleton<Game>.Instance.StaticData.Data_level[key].level_Award != 0&&!Singleton<Game>.Instance.PlayerData.GetLevelAward(key))
            {
                GameObject obj = ResourcesMgr.GetInstance().LoadAsset("Animation/ObjAnim/Award");
                int awardid = Singleton<Game>.Instance.StaticData.Data_level[key].level_Award;
                string icon = "Atlas/Item/item_" + Singleton<Game>.Instance.StaticData.Data_Award[awardid].icon;
                obj.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<GameObject>(icon).GetComponent<SpriteRenderer>().sprite;
                // Passing false keeps the prefab's local values, so the localPosition set below is
                // measured in AwardList's space.
                obj.transform.SetParent(awardlist, false);
                int j = key;
                // Levels above Const.TipLevelNum are drawn on the button TipLevelNum lower. If
                // TipLevelNum were 30, level 35 would sit on "Level_5".
                if (key>Const.TipLevelNum)
                {
                    j = key - Const.TipLevelNum;
                }
                string seletname = "Level_" + j;
                Transform seletlevel = UnityHelps.FindTheChild(this.gameObject, seletname);
                obj.transform.localPosition = seletlevel.localPosition;
            }
        }
    }

    private IEnumerator YieldSeletLevel(float time)
    {
        yield return new WaitForSeconds(time);
        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Selet);
        SeletLock = false;
        yield return null;
    }
    /// <summary>
    /// The select popup opens first and the award follows 0.2 s later, so the award form appears
    /// after the popup. The lock is released only after both steps.
    /// </summary>
    private IEnumerator YieldLevelAward(int newlevel, float time)
    {
        yield return new WaitForSeconds(time);
        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Selet);
        yield return new WaitForSeconds(0.2f);
        AwardLevel(newlevel);
        SeletLock = false;
        yield return null;
    }

    /// <summary>
    /// Resolves the level's award row, expands it into items and marks the level as claimed, so
    /// Awardicon and the press handler stop offering it. Each item is then credited. The award form
    /// is shown before the "LevelAward" message is sent because the form's OnEnable clears its
    /// icons; the form's listener then draws the sent items.
    /// </summary>
    private void AwardLevel(int level)
    {
        int awardid = Singleton<Game>.Instance.StaticData.Data_Award[Singleton<Game>.Instance.StaticData.Data_level[level].level_Award].id;
        List<Award_item> awarditem = Tools.GetAward_item(awardid);
        Singleton<Game>.Instance.PlayerData.SetLevelAward(level);

        foreach (Award_item item in awarditem)
        {
            Singleton<Game>.Instance.PlayerData.SetItem(item.item_id, item.num);
        }
        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_Award);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward",awarditem));
    }
}
