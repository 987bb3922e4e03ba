using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state of one level being played. Table cards are keyed by their listid in the layout.
/// </summary>
public class Level
{
    public Dictionary<int, Card> Dic_AreaCards = new Dictionary<int, Card>();
    public List<int> List_TopCards = new List<int>();     //浮面牌
    public List<Card> List_LostCards = new List<Card>();  //使用过的牌, last is the open card
    public List<Card> List_HandCards = new List<Card>();  //手牌, first is drawn next
    public List<int> List_SeletCards = new List<int>();   //能点击的牌
    public List<int> List_TopSunLock = new List<int>();   //巡游牌锁住的牌
    public List<CardTile> list_Undo = new List<CardTile>();
    public newPlayerTip NewPlayerTip = new newPlayerTip();
    public int ClickTime;
    public int HandTime;
    public int LightPower;
    public int Score;
    public int Star;
    public float Power;
    /// <summary>
    /// Sizes of the three power boxes, 5, 5 and 5.
    /// </summary>
    public float[] BoxPowerNeed = new float[] { 5, 5, 5 };
    public int FreeUndo;
    public float NanDuScore;
    /// <summary>
    /// 难度: one weight a count of table cards played at once, NanDu[0] for one card.
    /// </summary>
    public float[] NanDu = new float[] { 1, 2, 3, 4, 5, 6, 7 };
}

/// <summary>
/// One card of a level layout, or an undo record: the card id, its key and its place.
/// </summary>
public class CardTile
{
    public int listid;
    public int id;
    public Vector3 Pos;
    public Quaternion Rot;
}

/// <summary>
/// A rank (1-13) and suit (1-4) of the 52-card deck.
/// </summary>
public class CardPoint
{
    public int Point;
    public int Color;
}

/// <summary>
/// A card's rectangle as its four corners, kept as the four edges for the overlap test.
/// </summary>
public class box
{
    public List<line> List_line = new List<line>();

    public box(Vector2 A, Vector2 B, Vector2 C, Vector2 D)
    {
        List_line.Add(new line(A, B));
        List_line.Add(new line(B, C));
        List_line.Add(new line(C, D));
        List_line.Add(new line(D, A));
    }

    public class line
    {
        public Vector2 a;
        public Vector2 b;

        public line(Vector2 a, Vector2 b)
        {
            this.a = a;
            this.b = b;
        }
    }
}
