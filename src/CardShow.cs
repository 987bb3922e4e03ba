/*
 * Draws one card and keeps it in step with the level through the "Card" channel: Show places it
 * and starts listening, OnClick reports clicks, and OnCard moves, flips, tints or removes it.
 * Every move goes through MoveTo, which renames the object by where it now stands, places it and
 * redraws it with Refresh. The text and sprite come only from the shared Card object, so changes
 * made to that Card elsewhere show at the next Refresh. Undo moves answer on the "Lock" channel
 * one frame later, and Leave both stops listening and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The view of one card, on the Card prefab: on the table ("Card_&lt;listid&gt;"), in the hand
/// ("Hand_&lt;id&gt;") or on the open pile ("Lost_&lt;id&gt;"). It sends its clicks and answers the
/// "Card" messages for its own id; a card that leaves the table or the pile is destroyed and stops
/// listening.
/// </summary>
public class CardShow : MonoBehaviour {
    public Image Face;       //牌面
    public Text Point;       //点数花色，背面为 ??
    public GameObject Light; //可出牌提示
    public GameObject Lock;  //太阳锁
    /// <summary>
    /// The same Card object the level holds; Refresh reads face, point, color, type, hp and the
    /// lock fields from it.
    /// </summary>
    Card card;
    /// <summary>
    /// The listid given to Show; "Card" messages are matched against it, and it forms the object's
    /// name.
    /// </summary>
    int id;
    /// <summary>
    /// Where the card stands now; it decides which clicks are sent and which messages apply.
    /// </summary>
    Enum_CardShowType showType;
    /// <summary>
    /// Indexed by card.point, so point 0 gives an empty rank and point 12 gives "Q".
    /// </summary>
    static string[] points = { "", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    /// <summary>
    /// Indexed by card.color: point 12 with color 2 prints "QH", and color 0 gives '?'.
    /// </summary>
    const string suits = "?SHCD*W";

    public void Show(Card card, int listid, Enum_CardShowType type, bool seletTile, bool locksun) {
        this.card = card;
        id = listid;
        // Light and Lock are set after MoveTo, so these arguments override what MoveTo switched
        // off for a pile card.
        MoveTo(type, card.Pos, card.Rot);
        if (type == Enum_CardShowType.Hand) {
            transform.SetAsFirstSibling(); //后加的手牌在下
        }
        Light.SetActive(seletTile);
        Lock.SetActive(locksun);
        MessageCenter.AddMsgListener("Card", OnCard);
    }

    /// <summary>
    /// Clicks on an open-pile card send nothing.
    /// </summary>
    public void OnClick() {
        if (showType == Enum_CardShowType.Area) {
            MessageCenter.SendMessage("Card", new KeyValuesUpdate("onClickArea", id));
        }
        if (showType == Enum_CardShowType.Hand) {
            MessageCenter.SendMessage("Card", new KeyValuesUpdate("onClickHand", id));
        }
    }

    void OnCard(KeyValuesUpdate p) {
        switch (p.Key) {
            case "Light": //-99 全部熄灭
                // Value 7 lights Card_7 and leaves every other light as it was; only -99 reaches
                // all cards, and it turns them all off.
                if ((int)p.Values == -99 || (int)p.Values == id) {
                    Light.SetActive((int)p.Values == id);
                }
                return;
            case "SunLock":
                // Only table cards whose id is in the sent list show the lock; every other card,
                // hand and pile included, clears it.
                Lock.SetActive(showType == Enum_CardShowType.Area && ((List<int>)p.Values).Contains(id));
                return;
            case "KeeperFace":
                Refresh();
                return;
            case "HandShow": //手牌重排
                if (showType == Enum_CardShowType.Hand) {
                    transform.localPosition = card.Pos;
                    transform.SetAsFirstSibling();
                }
                return;
            case "LostToArea": //撤销回到区域，回位后解锁
                CardTile tile = (CardTile)p.Values;
                if (showType == Enum_CardShowType.Lost && tile.listid == id) {
                    card.face = 1;
                    MoveTo(Enum_CardShowType.Area, tile.Pos, tile.Rot);
                    // SendLock waits one frame, so "Lock" goes out after every listener has
                    // handled this message.
                    StartCoroutine(SendLock("UndoArea"));
                }
                return;
            case "BOSSLastCardMove": //飞到BOSS上后消失
                // Values are [listid, x, y]: the pile card jumps to (x, y) and is removed at once.
                float[] f = (float[])p.Values;
                if (showType == Enum_CardShowType.Lost && (int)f[0] == id) {
                    transform.localPosition = new Vector3(f[1], f[2], 0);
                    Leave();
                }
                return;
        }
        // The cases above all return; the keys below apply only when Values is a boxed int equal
        // to this card's id.
        if (!(p.Values is int) || (int)p.Values != id) {
            return;
        }
        switch (p.Key) {
            case "FaceToOne":
                card.face = 1;
                Refresh();
                break;
            case "FaceToZero":
                card.face = 0;
                Refresh();
                break;
            case "AreaToLost":
                card.face = 1;
                // MoveTo replaces card.Pos with the fixed pile point.
                MoveTo(Enum_CardShowType.Lost, card.Pos, card.Rot);
                break;
            case "HandToLost":
                MoveTo(Enum_CardShowType.Lost, card.Pos, card.Rot);
                break;
            case "LostToHand": //撤销回到手牌首张，回位后解锁
                card.face = 0;
                MoveTo(Enum_CardShowType.Hand, card.Pos, Quaternion.identity);
                StartCoroutine(SendLock("UndoHand"));
                break;
            case "AreaToOutArea":
            case "AreaClikCard":
            case "HandScoreAnim":
                // Each of these ends the view: it stops listening and is destroyed.
                Leave();
                break;
            case "AreaLockCard": //礼物解锁
                Refresh();
                break;
            case "BOSSHit": //每次扣一点血，血尽变为普通牌
                // With hp 2, the first hit shows " x1"; the second makes it type 1, so it then
                // shows only rank and suit.
                card.hp--;
                if (card.hp <= 0) {
                    card.type = 1;
                }
                Refresh();
                break;
            case "ErrCard":
                // Red for 0.3 s, then back to white.
                StartCoroutine(Tint(new Color(1, 0.3f, 0.3f, 1)));
                break;
            case "HandtoLostTip":
            case "AwardCardAnim":
                StartCoroutine(Tint(new Color(1, 1, 0.5f, 1)));
                break;
        }
    }

    void MoveTo(Enum_CardShowType type, Vector3 pos, Quaternion rot) {
        showType = type;
        if (type == Enum_CardShowType.Area) {
            gameObject.name = "Card_" + id;
        } else if (type == Enum_CardShowType.Hand) {
            gameObject.name = "Hand_" + id;
            // Hand cards are always drawn upright, whatever rot is passed.
            rot = Quaternion.identity;
        } else {
            gameObject.name = "Lost_" + id;
            // Every pile card sits at the same fixed point, unturned; the pos and rot passed in
            // are ignored.
            pos = new Vector3(Const.int_LastHandpos_x, Const.int_LastHandpos_y, 0);
            rot = Quaternion.identity;
            transform.SetAsLastSibling(); //新牌在最上
            Light.SetActive(false);
            Lock.SetActive(false);
        }
        transform.localPosition = pos;
        transform.localRotation = rot;
        Refresh();
    }

    void Refresh() {
        // The checks go in order, so a face-down card shows "??" whatever its type, and a
        // click-lock card shows "LOCK" before its type is looked at.
        string text = points[card.point] + suits[card.color];
        if (card.face == 0) {
            text = "??";
        } else if (card.click == 1) {
            text = "LOCK";
        } else if (card.type == 3) {
            text = "WILD";
        } else if (card.type == 4) {
            text = "GIFT";
        } else if (card.type == 6 && card.lockCard != 0) {
            text = "KEEP";
        } else if (card.type == 7) {
            text += " E";
        } else if (card.type == 8 || card.type == 9) {
            text += " x" + card.hp;
        } else if (card.type == 10) {
            text += " SUN";
        }
        Point.text = text;
        // Face-down cards share one back sprite; face-up ones load Card_left followed by the color
        // number.
        Face.sprite = Resources.Load<Sprite>(card.face == 0 ? Const.Card_right : Const.Card_left + card.color);
    }

    void Leave() {
        // Removed before destroying, so the channel no longer calls into a destroyed view.
        MessageCenter.RemoveMsgListener("Card", OnCard);
        Destroy(gameObject);
    }

    IEnumerator SendLock(string key) {
        yield return null;
        MessageCenter.SendMessage("Lock", new KeyValuesUpdate(key, id));
    }

    IEnumerator Tint(Color c) {
        Face.color = c;
        yield return new WaitForSeconds(0.3f);
        Face.color = new Color(1, 1, 1, 1);
    }
}
