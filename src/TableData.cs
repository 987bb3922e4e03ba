using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the level table; StaticData.LoadLevel fills the fields in column order.
/// </summary>
public class leveldata
{
    public int id;
    public string bg;
    public int level_Type;
    public int level_Tile;
    public int level_Award;
    public int Award_BOX_S;
    public int Award_BOX_M;
    public int Award_BOX_L;
    public int Star01;
    public int Star02;
    public int Star03;
    public int point_1;
    public int color_1;
    public int point_2;
    public int color_2;
    public int point_3;
    public int color_3;
}

/// <summary>
/// One text in every game language, read by Tools.iniLanguagedata.
/// </summary>
public class Languagedata
{
    public int id;
    public string cn, en, tw, es, de, fr, pt, kp, jp, ru, ae, it;
}

/// <summary>
/// An award table: icon is the item icon number, type "Rand" rolls each entry on its own and any
/// other type makes one weighted pick.
/// </summary>
public class Awarddata
{
    public int id;
    public int icon;
    public string tile;
    public string type;
    public List<Award_item> List_Award_Item = new List<Award_item>();
}

public class Award_item
{
    public int rand;
    public int item_id;
    public int num;

    /// <summary>
    /// Puts one award icon with its count under parent, as the award popup lists them.
    /// </summary>
    public void ShowItem(Award_item item, Transform parent)
    {
        GameObject obj = ResourcesMgr.GetInstance().LoadAsset("Animation/ObjAnim/Award");
        UnityHelps.AddChildToParent(parent, obj.transform);
        obj.transform.Find("Image").GetComponent<Image>().sprite =
            Resources.Load<GameObject>("Atlas/Item/item_" + item.item_id).GetComponent<SpriteRenderer>().sprite;
        obj.transform.Find("num").GetComponent<Text>().text = "x" + item.num;
    }
}

/// <summary>
/// One achievement tier: type 1 counts stars, type 2 gold boxes; target is the count to reach
/// and num the coins paid.
/// </summary>
public class Achievedata
{
    public int id;
    public int type;
    public int level;
    public int target;
    public int num;
}

/// <summary>
/// The text ids a tutorial level shows in order.
/// </summary>
public class newPlayerTip
{
    public List<int> List_TextId = new List<int>();

    public newPlayerTip CopyNewPlayerTip(newPlayerTip tip)
    {
        newPlayerTip temp = new newPlayerTip();
        temp.List_TextId.AddRange(tip.List_TextId);
        return temp;
    }
}
