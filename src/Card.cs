using UnityEngine;

/// <summary>
/// One row of the cards table (fields in the column order StaticData reads them), and once dealt
/// one card of the level: Pos and Rot are its place on the table. The card view keeps the same
/// object, so changes made by LevelControl or the view are seen by both.
/// </summary>
public class Card {
    public int id;
    public string name;
    public string icon;
    public int type;     //1普通 2道具 3万能道具 4礼物 5点击锁 6管理员 7巡游 8/9 BOSS 10太阳
    public int click;    //1 点击即消除
    public int lockCard; //1 锁住
    public int face;     //0 背面 1 正面
    public int point;    //1..13, 0 随机
    public int color;    //1..4 花色, 5 道具, 6 万能, 0 随机
    public int hp;
    public int awardid;
    public int itemid;
    public int itemnum;
    public Vector3 Pos;
    public Quaternion Rot;

    public Card CopyCard(Card card) {
        return (Card)card.MemberwiseClone();
    }

    /// <summary>
    /// Puts a view of the card under the "Level" node of the level's board; listid is the id the
    /// "Card" messages use for it (table key, hand or open-pile number).
    /// </summary>
    public void CreateCardArea(Card card, int listid, Enum_CardShowType type, bool seletTile, bool locksun = false) {
        GameObject go = ResourcesMgr.GetInstance().LoadAsset(Const.PATH_Card);
        Transform level = UnityHelps.FindTheChild(GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS), Const.SYS_NODE_Level);
        go.transform.SetParent(level, false);
        go.GetComponent<CardShow>().Show(card, listid, type, seletTile, locksun);
    }
}
