/*
 * Runs one level of a solitaire-style card game as a Unity component. Start shuffles a 52-card
 * point table and deals forced, area, discard and draw cards from level data and a layout prefab.
 * It then works out which area cards are uncovered, blocked and playable, and only after that
 * spawns their views. From then on, play is driven by MessageCenter listeners, and results go back
 * out as "Card" and "UI" messages. Area cards sit in level.Dic_AreaCards under non-negative layout
 * keys, draw cards in List_HandCards under consecutive negative ids, and discards in
 * List_LostCards, whose last element is the card to match. Undo entries, per-move scores and
 * discard ids are kept in parallel stacks, while a combo meter fills three box thresholds that
 * grant extra draw cards and a reward box.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

public class LevelControl : MonoBehaviour {
    /// <summary>
    /// Size of the full point table. HandCardsData deals 52 - AreaNum - 1 hand cards, so the area,
    /// one discard and the draw pile share a single deck; for example, 28 area cards leave 23 in
    /// hand.
    /// </summary>
    int maxAreaCard =52;  //区域内最大卡牌数
    int AreaNum;          //区域内牌数
    int SeletLevel = 1;
    /// <summary>
    /// Id of the top draw-pile card. Hand ids are negative and consecutive, so they never clash
    /// with area keys, and SeletCards adds this value as the "draw from hand" choice. It rises by
    /// one per draw and falls by one per undone draw.
    /// </summary>
    int HandTopNum = -2999; // 手牌表序号
    /// <summary>
    /// Id of the last hand card view created. CreatHandCards pre-increments it, so starting one
    /// below HandTopNum makes the first hand card -2999.
    /// </summary>
    int HandLastNum = -3000;  //手牌列表序号
    bool UndoLock;        //撤销锁
    bool HandLock;        //手牌锁，用于新手教程
    bool Tile = true;     //开启选牌提示
    int PowerNum;         //连击数
    int BuyItemIndex;      //购买时道具标志
    int EnergyCardNum;     //巡游卡数量
    bool keeperUnLock;     //管理员卡解锁标记
    bool Goldbox = true; //是否第一次获得大箱子
    /// <summary>
    /// Discard ids for cards with no area key: every initial discard view gets -1, and each item
    /// card takes the next lower value (-2, -3, ...).
    /// </summary>
    int CreatcardNum = -1;//创建障碍卡id
    bool awardlock;       //奖励锁
    bool LPlock;  //道具得分锁
    /// <summary>
    /// Index in _List_award_item of the special item (the L item in the 8-slot box, the M item in
    /// the 4-slot box), taken after the won item has been moved to the end.
    /// </summary>
    int awardbigbox; //大宝箱序号对应物品List中第几个物品
    /// <summary>
    /// Set when the reward box opens and cleared by faceBox; win checks wait while it is set.
    /// </summary>
    bool boxlockEndGame; //奖励界面打开时无法结果游戏
    /// <summary>
    /// The top entry is the id of the card currently on the discard pile: an area key, a hand id or
    /// a CreatcardNum value. It is pushed on every discard and popped on every undo or type 8/9
    /// consumption.
    /// </summary>
    Stack<int> LostTopNum = new Stack<int>(); //使用过的牌表序号
    /// <summary>
    /// Points added by each AddScore call. RemoveScore pops them on area undo, and
    /// RemoveUodoList(true) clears them together with the undo list.
    /// </summary>
    Stack<int> UndoScore = new Stack<int>(); //上次分数
    /// <summary>
    /// Twice the full card diagonal; for centres this far apart or farther, RectVsRect returns no
    /// overlap without testing corners.
    /// </summary>
    float Maxdistance = 2 * (float)System.Math.Pow(System.Math.Pow(Const.int_CardWight, 2) + System.Math.Pow(Const.int_CardHight,  2),  0.5);
    /// <summary>
    /// Top cards saved just before an area undo, so LastToAreaLock can turn back face down the ones
    /// the restored card covers again.
    /// </summary>
    List<int> last_TopCards = new List<int>();
    /// <summary>
    /// Copies of the area cards as dealt, read later only for their original face value when an
    /// undo covers a card again.
    /// </summary>
    public Dictionary<int,Card> Ini_AreaCards = new Dictionary<int, Card>();
    private List<Award_item> _List_award_item = new List<Award_item>();
    private List<CardPoint> Lis_CardPoint = new List<CardPoint>();
    List<CardTile> listIniCardTile = new List<CardTile>();
    Level level = new Level();
    /// <summary>
    /// Order matters here. SeletLevel must be set before any level data is read, and forced cards
    /// must leave the shuffled table before FiletoData assigns area values. The discard card must
    /// exist before SeletCards compares against it. TopCardFind, SunLockCard and SeletCards must
    /// run in that order because each reads the list the one before fills. Views are spawned only
    /// once all data is ready, and the listeners are added last.
    /// </summary>
    void Start() {
        newPlayerLevel();
        iniCardPoint();//读牌面表
        iniLostCardHardCard(); //读硬性配置
        FiletoData(); //生成卡组
        // Skipped when iniLostCardHardCard already placed a forced discard card.
        LostCardsData(); //得到使用过的牌组
        // Runs after the area is dealt because the hand size depends on AreaNum.
        HandCardsData();  //得到剩余牌组
        TopCardFind();  //找出浮面牌
        SunLockCard();    //巡游光环加成
        SeletCards();    //能点击的卡组
        iniEnergyCardNum();//查找巡游牌数量
        
        // Walks keys 0..Count-1, which FiletoData's three passes guarantee.
        CreatAreaCards(); //生成区域卡组       
        CreatLastCards(); //生成使用过的卡组
        CreatHandCards();  //生成手牌
        iniItemShow(); //生成道具
        inilevelBoxAward(); //查询该关卡第一次获得宝箱
        iniUndo();    //初始化撤销次数
        iniIni_AreaCards();
        SendNewPlayerTip();
        iniBG();
        //卡牌委托接收
        MessageCenter.AddMsgListener("Card", p =>{
            // Card listener for input from card views. UndoLock swallows every card click while an
            // undo or item animation runs, and at the start of an unseen 9003 tutorial.
            if (UndoLock) {
                return;
            }
            if(p.Key=="onClickArea") {
                // Only uncovered cards can be played; clicks on covered ones are ignored without
                // feedback.
                if (!level.List_TopCards.Contains((int)p.Values)) { //是否浮面牌
                    return;
                }
                // Compared against the last discard card, which is the top of the pile.
                if(LostVsAreaCard(
                    level.List_LostCards[level.List_LostCards.Count-1],
                    level.Dic_AreaCards[(int)p.Values],
                    (int)p.Values)){ //是否可消牌
                    Debug.Log("ItemShow6tip"); //道具新手提示
                    level.ClickTime ++;
                    ListenNewPlayerTip();
                    // A click == 1 card never reaches the discard pile. It is removed from the
                    // area, every gift card (type 4) is unlocked, and no undo entry or score is
                    // added.
                    if (level.Dic_AreaCards[(int)p.Values].click == 1) { // 9点击锁牌
                        Debug.Log("点击");
                        AreaClikCard((int)p.Values); //点击牌加入撤销表
                        AreaLockCard();//解锁锁上牌 
                        MessageCenter.SendMessage("UI", new KeyValuesUpdate("CardUnLock",0));  //点击提示
                    }else{
                        AreaToLostCard((int)p.Values);
                    }
                    // 判断是否能打开商店
                    if (level.List_SeletCards.Count == 0 && level.Dic_AreaCards.Count != 0) {
                            UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Buy);//打开商店                         
                    }
                    // While an earned reward box is still unopened, this win check is skipped and
                    // faceBox ends the game after the reveal instead.
                    if (level.Dic_AreaCards.Count==0 && !boxlockEndGame) {
                        GameWin();
                    }
                }else{//手牌提示
                    // Wrong click: one-time tip 4, then an ErrCard message back to the clicked
                    // card.
                    if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(4)) {
                        NewTip(4,100103);//特殊牌提示
                    }
                    KeyValuesUpdate k =  new KeyValuesUpdate("ErrCard",p.Values);
                    MessageCenter.SendMessage("Card",k);
                }
            }

            if (p.Key=="onClickHand") {
                if (HandLock) { //手牌锁，用于新手教程
                    return;
                }
                // Only the top card of the draw pile reacts; clicks on other hand cards do
                // nothing.
                if ((int)p.Values == HandTopNum) { //手牌点击
                    // True unless the only choice is the hand itself. When area cards were
                    // playable, one of them is picked with Random.Range and hinted, and the draw
                    // still goes ahead.
                    if(level.List_SeletCards.Count !=1 || level.List_SeletCards[0]>=0){
                        if (level.List_SeletCards.Count!= 0) {
                            if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(1)){
                                NewTip(1,100100,4);//手牌提示
                                }
                                int num = Random.Range(0,level.List_SeletCards.Count);
                                MessageCenter.SendMessage("Card",
                                new KeyValuesUpdate("HandtoLostTip",level.List_SeletCards[num]));
                        }
                        
                    }
                    // A player draw records an undo entry and resets the combo inside
                    // HandToLastCards.
                    HandToLastCards();
                    if(level.List_SeletCards.Count ==0 && level.Dic_AreaCards.Count !=0){
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Buy);//弹出商店
                    }
                }
            }

            if(p.Key =="onClickAwardBox"){
                // faceBox sets awardlock, so a box can be opened only once.
                if (awardlock) {
                    return;
                }
                faceBox((int)p.Values);
            }
        });

        //购买委托接收
        MessageCenter.AddMsgListener("Buy",p=>{
            // Buy listener: 1000 coins buys five more draw cards and plays the first of them to
            // the discard pile.
            if(p.Key=="Card"){
                int Buynum = 1000;
                if(Buynum>Singleton<Game>.Instance.PlayerData.Coins){
                    Debug.Log("消耗不足");
                    // With too few coins, the coin shop opens unless Game.GameMod is 1.
                    if (Game.GameMod !=1) { //非游戏外可跳转商店
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UIShop);
                    }
                }else{
                    Singleton<Game>.Instance.PlayerData.Coins -=Buynum;
                    MessageCenter.SendMessage("UI", 
                    new KeyValuesUpdate("ConisShow",Singleton<Game>.Instance.PlayerData.Coins));
                    MessageCenter.SendMessage("UI",new KeyValuesUpdate("CloseBuy",0));
                    AddHandCards(5);
                    // Clears every undo entry, so nothing played before the purchase can be
                    // undone.
                    RemoveUodoList(true);
                    // Rebuilds views for the whole hand with fresh consecutive ids, which also
                    // moves HandTopNum to the first of them.
                    CreatHandCards(0);
                    // The delayed draw passes NoUodo=true, so it records no undo entry, and
                    // removepower=true, so the combo is reset.
                    StartCoroutine(waitHandToLast(0.2f));
                }
            }
        });

        //撤销委托接收
        MessageCenter.AddMsgListener("Undo",p=>{
            // Undo listener; ignored while an earlier undo or item animation holds UndoLock.
            if (UndoLock) {
                return;
            }
            if (p.Key =="Undo") {
                if(level.list_Undo.Count>0){
                    if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(2)) {
                        NewTip(2,100101);//撤销提示
                    }
                    // The free undo is spent before the player's paid undo count. With neither
                    // left, the undo purchase form opens and nothing is undone.
                    if(level.FreeUndo>0 || Singleton<Game>.Instance.PlayerData.Undo>0){ //扣撤销次数
                        RemeveUndo();
                    }else{  //弹出撤销购买
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Undo_Buy);
                        return;
                    }
                    UndoCommon();
                }
            }
        });

        //锁牌委托接收
        MessageCenter.AddMsgListener("Lock",p=>{
            // Lock listener, reached when an undo animation finishes. A hand undo needs no
            // recalculation. An area undo recomputes the top and blocked lists before covered
            // cards are turned back, and only then is input released.
            if (p.Key == "UndoHand") {
                UndoLock = false;
            }

            if (p.Key == "UndoArea") {
                TopCardFind(); //寻找浮面牌
                SunLockCard();  //巡游牌锁解析
                LastToAreaLock(); //撤销锁
                UndoLock = false;
            }
        });

        //道具委托接收
        MessageCenter.AddMsgListener("Item",p=>{ //点击道具
            if (p.Key == "UseItem") {
                int itemIndex = ((int)p.Values);
                useItem(itemIndex);
            } //购买道具
            if (p.Key == "BuyItem") {
                int buynum = 2000;
                // Indexes below 8 cost 750 and every other index, including 8, costs 2000. The
                // first purchase in tutorial level 9003 is free.
                if (((int)p.Values)<8) { //前8个道具价格较低
                    buynum =750;
                }
                if(SeletLevel ==9003 &&  //关卡内第一个道具
                !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(9003)){
                    buynum =0;
                }
                if(buynum>Singleton<Game>.Instance.PlayerData.Coins){
                    Debug.Log("消耗不足");
                    if (Game.GameMod !=1) { //非游戏外可跳转商店
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UIShop);
                    }
                }else{
                    Singleton<Game>.Instance.PlayerData.Coins -=buynum;
                    // addItem adds one and useItem then takes one away, so the stored count ends
                    // unchanged and the bought item is used at once.
                    addItem(
                        ((int)p.Values)
                    ); //购买道具
                    useItem(
                        ((int)p.Values)
                    );//直接使用
                    MessageCenter.SendMessage("UI", 
                    new KeyValuesUpdate("ConisShow",Singleton<Game>.Instance.PlayerData.Coins)); //金币处理
                    UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Item_Buy);
                    UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Item);
                    UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Buy);
                }
            }//购买撤销
            // BuyUndo skips RemeveUndo: paying 500 coins takes the place of spending an undo
            // charge.
            if(p.Key == "BuyUndo"){
                int BuynumUndo = 500;
                if(BuynumUndo>Singleton<Game>.Instance.PlayerData.Coins){
                    Debug.Log("消耗不足");
                    if (Game.GameMod !=1) { //非游戏外可跳转商店
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UIShop);
                    }
                    return;
                }else{
                    Singleton<Game>.Instance.PlayerData.Coins -=BuynumUndo;
                    MessageCenter.SendMessage("UI", 
                    new KeyValuesUpdate("ConisShow",Singleton<Game>.Instance.PlayerData.Coins));//金币减少
                }
                UIManager.GetInstanes().CloseUIForms(Const.UI_UILevel_Undo_Buy);
                UndoCommon();
            }
        });

        // Light-power listener. When the meter is full, it first removes every uncovered
        // click-lock card, then clears one eligible top card through UseLightPower(1), and finally
        // checks for a win or a dead end.
        MessageCenter.AddMsgListener("LightPower", p=>{
            if (p.Key == "UseLightPower") {
                if (UndoLock) {
                    return;
                }
                if (level.LightPower <Const.int_LightPowerMax) { //不够能量
                    return;
                }
                AutoClickCard();//自动点击
                UseLightPower(1);//点亮能量
                if (level.Dic_AreaCards.Count == 0 && !boxlockEndGame) {
                    Debug.Log("难度分="+ level.NanDuScore*2f / (Mathf.Max(level.List_HandCards.Count-6,1)*1f));
                    GameWin();
                }
                if (level.List_SeletCards.Count == 0 && level.Dic_AreaCards.Count != 0) {
                    UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Buy);//弹出商店
                }
            }
        });
        //道具新手提示
        if (SeletLevel ==9003 && 
            !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(SeletLevel)){
        // Added only while the 9003 tutorial is still unseen, so other levels have no
        // ItemNewPlayerTip handling.
        MessageCenter.AddMsgListener("ItemNewPlayerTip",
        p=>{
            Debug.Log("ItemShow6tip");
            ListenNewPlayerTip();
        });}
    }

    /// <summary>
    /// Uses the SeletLevel field, which may be a tutorial level id rather than the Game's selected
    /// level.
    /// </summary>
    void iniBG() {
        MessageCenter.SendMessage("Level_BG",
        new KeyValuesUpdate("BG",Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].bg));
    }

    void iniIni_AreaCards() {
        foreach (var item in level.Dic_AreaCards.Keys) {
            Card card = new Card();
            card = card.CopyCard(level.Dic_AreaCards[item]);
            Ini_AreaCards.Add(item,card);
        }
    }

    void newPlayerLevel() {//判断是否是新关卡并生成新关卡
        // The tutorial variant (id TipLevelNum + level) is played only on the player's newest
        // level, and only when Data_level has it and its tip flag is unset; otherwise the selected
        // level itself is used.
        if (Singleton<Game>.Instance.SeletLevel == Singleton<Game>.Instance.PlayerData.MaxLevel &&
            Singleton<Game>.Instance.StaticData.Data_level.ContainsKey(Const.TipLevelNum+Singleton<Game>.Instance.SeletLevel)&&
            !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(Singleton<Game>.Instance.SeletLevel+Const.TipLevelNum)){
            SeletLevel = Const.TipLevelNum+Singleton<Game>.Instance.SeletLevel;
        }else{
            SeletLevel = Singleton<Game>.Instance.SeletLevel;
        }   
        Debug.Log("SeletLevel="+SeletLevel);
    }
    /// <summary>
    /// Sets the starting light-power meter and starts a tutorial's text sequence. Level 9002 starts
    /// at 6 and every other level at 0; level 9001 also sets LPlock, so draws never charge the
    /// meter.
    /// </summary>
    void SendNewPlayerTip() { //判读新手教学
        if (SeletLevel == 9002) {
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("ItemShowClosed",0));//道具隐藏
            level.LightPower = 6;//灯1亮
        }else{
            level.LightPower = 0;//灯关闭
        }
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("LightPowerScore",level.LightPower));
        if (SeletLevel == 9001) {
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("LPClosed",0));//LP关闭
            LPlock = true;
        }
        // A tutorial runs once per level id. The first text is shown and removed here,
        // ListenNewPlayerTip steps through the rest, and HandLock blocks draws until the last text
        // is used up.
        if (Singleton<Game>.Instance.StaticData.Dic_NewPlayerTip.ContainsKey(SeletLevel)&&
            !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(SeletLevel)){
                if (SeletLevel != 9003) {
                    MessageCenter.SendMessage("UI",new KeyValuesUpdate("ItemShowClosed",0));//道具隐藏
                }
                if (SeletLevel == 9003) { //第三关教程  进场提示撤销
                    // ListenNewPlayerTip releases this, and the ItemNewPlayerTip listener can call
                    // it while card clicks are blocked.
                    UndoLock = true;
                    MessageCenter.SendMessage("UI",new KeyValuesUpdate("NewPlayerTipEF",1));
                }
            level.NewPlayerTip = level.NewPlayerTip.
            CopyNewPlayerTip(Singleton<Game>.Instance.StaticData.Dic_NewPlayerTip[SeletLevel]);
            MessageCenter.SendMessage("UI",
            new KeyValuesUpdate("NewPlayerTip",level.NewPlayerTip.List_TextId[0]));
            level.NewPlayerTip.List_TextId.RemoveAt(0);
            HandLock = true;
        }else{
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("ClosedNewPlayerTip",0));
        }
    }
    /// <summary>
    /// Called after each successful area play and by the 9003 tutorial listener; advances the
    /// tutorial one text. When no text is left, it marks the tutorial seen and releases HandLock.
    /// </summary>
    void ListenNewPlayerTip() { //用于新手教程监听
        if (!Singleton<Game>.Instance.StaticData.Dic_NewPlayerTip.ContainsKey(SeletLevel) || 
            Singleton<Game>.Instance.PlayerData.GetNewPlayTip(SeletLevel)) {
                return;
        }
        if (SeletLevel == 9003) {
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("ItemShow6tip",4));//道具提示
            UndoLock = false;
        }        
        if(level.NewPlayerTip.List_TextId.Count != 0){
           MessageCenter.SendMessage("UI",
            new KeyValuesUpdate("NewPlayerTip",level.NewPlayerTip.List_TextId[0])); 
            level.NewPlayerTip.List_TextId.RemoveAt(0);
            if (SeletLevel == 9003) {
                // The effect index is 4 minus the texts still left, so 3 left gives 1; 0 left
                // would give 4 and is sent as 0.
                int _EF = 4 - level.NewPlayerTip.List_TextId.Count;
                if (_EF == 4) {
                    _EF = 0;
                }
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("NewPlayerTipEF",_EF));
            }
        }else{
            // Tutorial levels 9001-9003 skip the ItemShowOpen message.
            if (SeletLevel !=9003 && SeletLevel !=9002 && SeletLevel != 9001) {
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("ItemShowOpen",0));//道具打开
            }
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("ClosedNewPlayerTip",0));
            Singleton<Game>.Instance.PlayerData.SetNewPlayTip(SeletLevel);
            HandLock = false;  
        }
    }
    /// <summary>
    /// One-time tip: shows text textid only if flag id is unset, then sets the flag. A non-zero EF
    /// is also sent as a NewPlayerTipEF effect.
    /// </summary>
    void NewTip(int id,int textid,int EF = 0) { //其他教程
        if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(id)) {
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("NewTip",textid));
            Singleton<Game>.Instance.PlayerData.SetNewPlayTip(id);
            if (EF !=0) {
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("NewPlayerTipEF",EF));
                }
            }
    }
    /// <summary>
    /// One-time tip 5 for the wrap-around match: a selectable A (point 1) on a K (13) discard, or
    /// the reverse. LostVsAreaCard allows this because the point difference is 12.
    /// </summary>
    void AKTip() {
        if (Singleton<Game>.Instance.PlayerData.GetNewPlayTip(5)) {
            return;
        }
        if (level.List_SeletCards.Count == 0) {
            return;
        }
        // A negative first entry means the only choice is drawing from the hand, so there is no
        // area card to check.
        if (level.List_SeletCards[0]<0) {
            return;
        }
        bool seletA = false;
        bool seletK = false;
        bool tipA = false;
        bool tipK = false;
        for (int i = 0; i < level.List_SeletCards.Count; i++) {
            if (level.Dic_AreaCards[level.List_SeletCards[i]].point == 1) {
                seletA = true;
            }
            if (level.Dic_AreaCards[level.List_SeletCards[i]].point == 13) {
                seletK = true;
            }
        }
        if (level.List_LostCards[level.List_LostCards.Count-1].point == 1) {
            tipA = true;
        }
        if (level.List_LostCards[level.List_LostCards.Count-1].point == 13) {
            tipK = true;
        }
        if (seletA && tipK || seletK && tipA) {
            NewTip(5,100104);
        }
    }
    /// <summary>
    /// Takes up to three forced cards out of the shuffled table before anything else is dealt.
    /// point_1/color_1 becomes the face-up discard card, while point_2 and point_3 go face down
    /// into the hand. A point of 0 means no forced card, and a pair no longer in the table is
    /// skipped. level_Tile 0 turns off highlighting of playable cards.
    /// </summary>
    void iniLostCardHardCard() { //初始中必出牌
        leveldata _leveldata = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel];//映射能点击的牌
        if (_leveldata.level_Tile == 0) {//选牌提示关
            Tile = false;
        }
        if(_leveldata.point_1 != 0) {//必出牌，不能替换
            Card card1 = new Card();
            foreach (CardPoint item in Lis_CardPoint){
                if(item.Point== _leveldata.point_1 && item.Color == _leveldata.color_1){
                    card1.point = item.Point;
                    card1.color = item.Color;
                    card1.face = 1;
                    card1.Pos.x = Const.int_LastHandpos_x;
                    card1.Pos.y = Const.int_LastHandpos_y;
                    // The break right after Remove ends the foreach before the changed list is
                    // enumerated again.
                    Lis_CardPoint.Remove(item);
                    level.List_LostCards.Add(card1);
                    break;
                }
            }
        }
        if(_leveldata.point_2 != 0) {//必出牌，不能替换
            Card card2 = new Card();
            foreach (CardPoint item in Lis_CardPoint){
                if(item.Point== _leveldata.point_2 && item.Color == _leveldata.color_2){
                    card2.point = item.Point;
                    card2.color = item.Color;
                    card2.face = 0;
                    card2.Pos.x = Const.int_Handpos_x;
                    card2.Pos.y = Const.int_Handpos_y;
                    Lis_CardPoint.Remove(item);
                    level.List_HandCards.Add(card2);
                    break;
                }
            }
        }
        if(_leveldata.point_3 != 0) {//必出牌，不能替换
            Card card3 = new Card();
            foreach (CardPoint item in Lis_CardPoint){
                if(item.Point== _leveldata.point_3 && item.Color == _leveldata.color_3){
                    card3.point = item.Point;
                    card3.color = item.Color;
                    card3.face = 0;
                    card3.Pos.x = Const.int_Handpos_x;
                    card3.Pos.y = Const.int_Handpos_y;
                    Lis_CardPoint.Remove(item);
                    level.List_HandCards.Add(card3);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Loads the level's layout prefab and turns each direct child into a CardTile. listid is the
    /// child order (0, 1, 2 ...), which becomes the area key and the stacking order TopCardFind
    /// uses. id is the number after the first underscore in the child's name, so a child named
    /// X_105 gives 105. The loaded object is deactivated and destroyed once read.
    /// </summary>
    List<CardTile> FileLevel(int seletlevel) { //读区域牌组预制体
        int listid = 0;
        List<CardTile> listCardTile = new List<CardTile>();
        string levelpath = Const.PATH_LevelPath+seletlevel;
        GameObject obj = ResourcesMgr.GetInstance().LoadAsset(levelpath);
        foreach(Transform t in obj.transform){
            CardTile cardTile = new CardTile();
            cardTile.listid = listid++;
            cardTile.Pos = t.GetComponent<RectTransform>().localPosition;
            cardTile.Rot = t.GetComponent<RectTransform>().localRotation;
            cardTile.id = int.Parse(t.name.Split('_')[1]);
            listCardTile.Add(cardTile);
        }
        obj.SetActive(false);
        UnityEngine.Object.Destroy(obj);
        return listCardTile;
    }

    /// <summary>
    /// Builds the 52 point/color pairs (points 1-13, colors 1-4) and shuffles them in place with a
    /// Fisher-Yates pass: step i swaps slot i with a random slot from i to 51. Dealing later takes
    /// either the front pair or a specific pair.
    /// </summary>
    void iniCardPoint() { //生成牌面表
        for (int i = 1; i <=13; i++) {
            for (int j = 1; j <=4; j++) {
                CardPoint cardPoint = new CardPoint();
                cardPoint.Point = i;
                cardPoint.Color = j;
                Lis_CardPoint.Add(cardPoint);
            }
        }
        for (int i = 0; i <51 ;i++) { //打乱牌面表
            int j = Random.Range(i,52);
            int vp = Lis_CardPoint[j].Point;
            int vc = Lis_CardPoint[j].Color;
            Lis_CardPoint[j].Point = Lis_CardPoint[i].Point;
            Lis_CardPoint[j].Color = Lis_CardPoint[i].Color;
            Lis_CardPoint[i].Point = vp;
            Lis_CardPoint[i].Color = vc;
        }
    }

    /// <summary>
    /// Builds Dic_AreaCards in three passes. Cards that need an exact point and color claim their
    /// pair first, then cards with only a point take any remaining color, and cards with no point
    /// get whatever is at the front of the table. Every tile falls into exactly one pass, so the
    /// keys end up as all listids 0..n-1.
    /// </summary>
    void FiletoData(){ //生成卡组
        listIniCardTile = FileLevel(SeletLevel);
        foreach (CardTile item in listIniCardTile) { //生成带颜色卡牌
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id]==null) {
                Debug.Log(" ErrID="+item.id);
            }
            if (
                Singleton<Game>.Instance.StaticData.Data_Cards[item.id].point != 0 &&
                Singleton<Game>.Instance.StaticData.Data_Cards[item.id].color != 0
            ){
                Card card = new Card();
                card = FildtoCard(card,item);
                level.Dic_AreaCards.Add(item.listid,card);
            }
        }
        foreach (CardTile item in listIniCardTile) { //生成无颜色卡牌
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id]==null) {
                Debug.Log(" ErrID="+item.id);
            }
            if (
                Singleton<Game>.Instance.StaticData.Data_Cards[item.id].point !=0 &&
                Singleton<Game>.Instance.StaticData.Data_Cards[item.id].color == 0
            ){
                Card card = new Card();
                card = FildtoCard(card,item);
                level.Dic_AreaCards.Add(item.listid,card);
            }
        }
        foreach (CardTile item in listIniCardTile){ //生成无点数卡牌
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id].point == 0) {
                Card card = new Card();
                card = FildtoCard(card,item);
                level.Dic_AreaCards.Add(item.listid,card);
            }
        }                 
    }

    /// <summary>
    /// Copies the static card for the tile and places it at the tile's position and rotation. Cards
    /// with click == 1 keep their static values and do not count toward AreaNum. Every other card
    /// takes a matching pair out of the point table; if none is left, it keeps its static point and
    /// color.
    /// </summary>
    Card FildtoCard(Card card, CardTile item){
        card = card.CopyCard(Singleton<Game>.Instance.StaticData.Data_Cards[item.id]);
        card.Pos = item.Pos;
        card.Rot = item.Rot;
        if (card.click!=1) {
            if(card.point != 0){
                for (int i = 0; i < Lis_CardPoint.Count; i++) {
                    if(card.color !=0){
                        if (Lis_CardPoint[i].Point == card.point && Lis_CardPoint[i].Color == card.color) {
                            card.color = Lis_CardPoint[i].Color;
                            Lis_CardPoint.Remove(Lis_CardPoint[i]);
                            break;
                        }
                    }else if(Lis_CardPoint[i].Point == card.point) {
                        card.color = Lis_CardPoint[i].Color;
                        Lis_CardPoint.Remove(Lis_CardPoint[i]);
                        break;
                    }
                }
            }else{
                    card.point = Lis_CardPoint[0].Point;
                    card.color = Lis_CardPoint[0].Color;
                    Lis_CardPoint.Remove(Lis_CardPoint[0]);         
            }
            AreaNum++;
        }
        return card;
    }
    /// <summary>
    /// Fills the draw pile up to 52 - AreaNum - 1 cards, counting any forced hand cards, and
    /// spreads x from Handpos_x to Handpos_x - HandWight. For example, AreaNum 28 gives 23 hand
    /// cards, and card i sits at Handpos_x - HandWight*i/22, so card 22 is a full HandWight away.
    /// </summary>
    void HandCardsData(){ //生成手牌组
        int firstnum = 0;
        if (level.List_HandCards.Count>=1) { //读牌面库
            firstnum = level.List_HandCards.Count;
        }
        for (int i = firstnum; i < maxAreaCard - AreaNum-1; i++) {
            Card card = new Card();
            card.point = Lis_CardPoint[0].Point;
            card.color = Lis_CardPoint[0].Color;
            card.face = 0;
            if (i == 0) {  //首张牌
                card.Pos.x = Const.int_Handpos_x;
            }else{
                card.Pos.x = Const.int_Handpos_x-Const.int_HandWight*i/(maxAreaCard - AreaNum-2);
            }
            card.Pos.y = Const.int_Handpos_y;
            Lis_CardPoint.Remove(Lis_CardPoint[0]);
            level.List_HandCards.Add(card);
        }
        MessageCenter.SendMessage("UI", 
            new KeyValuesUpdate("HandNum",level.List_HandCards.Count));
    }

    /// <summary>
    /// Deals the starting discard card from the front of the table unless a forced one exists. Its
    /// value is whatever the shuffle left there.
    /// </summary>
    void LostCardsData() { //生成已使用过手牌
    if(Lis_CardPoint.Count ==0){
        Debug.Log("无法生成使用过手牌");
        return;
    }
    if (level.List_LostCards.Count == 1) { //存在强制牌
        return;
    }
        Card card = new Card();
        card.point = Lis_CardPoint[0].Point; // 多余的牌，随便
        card.color = Lis_CardPoint[0].Color;
        card.face = 1;
        card.Pos.x = Const.int_LastHandpos_x;
        card.Pos.y = Const.int_LastHandpos_y;
        Lis_CardPoint.Remove(Lis_CardPoint[0]);
        level.List_LostCards.Add(card); 
    }

    /// <summary>
    /// Light-power effect. It clears up to num uncovered area cards, or all eligible ones when num
    /// is 0 or exceeds the eligible count. Gift cards, type 6 cards still locked, and cards blocked
    /// by a type 10 card are never chosen. Each cleared card scores and adds combo like a play but
    /// never reaches the discard pile, and the whole undo list is dropped first, so none of it can
    /// be undone.
    /// </summary>
    void UseLightPower(int num) {
        int numLp = 1;
        int seletnum = 0;
        RemoveUodoList(true);
        level.LightPower = 0;
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("LightPowerScore",0));
        // Top cards are visited in the order of the index list from Tools.RandListInt, so that
        // order decides which card num 1 takes.
        List<int> listIndex = Tools.RandListInt(level.List_TopCards.Count);
        List<int> listData = new List<int>();
        for (int i =0 ;i < level.List_TopCards.Count; i++) {
            int p = level.List_TopCards[listIndex[i]];
            bool tipGift = (level.Dic_AreaCards[p].type == 4 || //礼物牌 
            (level.Dic_AreaCards[p].type == 6 && level.Dic_AreaCards[p].lockCard !=0 )); // 管理员牌
            bool tiplock = level.List_TopSunLock.Contains(p); //巡游牌作用范围
            if (!(tipGift | tiplock)) {
                listData.Add(p);
            }
        }
        if (num == 0 || num > listData.Count) {
            numLp = listData.Count;
        }else {
            numLp = num;
        }
        for (int i = 0; i < numLp; i++) {
            int p = listData[i];
            seletnum ++;
            AddPower(p);
            AddScore();
            LightPowerAe(p);
            // Clearing the last type 7 card unlocks every type 6 card, once per level, the same as
            // in AreaToLostCard.
            if (level.Dic_AreaCards[p].type ==7) {
                EnergyCardNum--;
                if (EnergyCardNum ==0 && !keeperUnLock) { //管理员牌解锁处理
                    foreach (var v in level.Dic_AreaCards.Values) {
                        if (v.type == 6) {
                            v.lockCard = 0;
                        }
                    }
                    keeperUnLock = true;
                    MessageCenter.SendMessage("Card",new KeyValuesUpdate("KeeperFace",0));
                    MessageCenter.SendMessage("UI",new KeyValuesUpdate("KeeperUnLock",0));
                }
            }
            // Types 8 and 9 only receive a BOSSHit and stay in the area; every other card is
            // removed.
            if (level.Dic_AreaCards[p].type ==8 || 
            level.Dic_AreaCards[p].type ==9) {
                MessageCenter.SendMessage("Card",new KeyValuesUpdate("BOSSHit",p)); //10 11 BOSS牌处理
            }else {
                level.Dic_AreaCards.Remove(p);
                MessageCenter.SendMessage("Card",new KeyValuesUpdate("AreaToOutArea",p));
            }
        } 
        // The difficulty score grows by the NanDu entry for the number of cards cleared; one card
        // adds NanDu[0].
        if(seletnum != 0) {
            level.NanDuScore += level.NanDu[seletnum -1];
            Debug.Log("level.NanDuScore="+level.NanDuScore);
        }  

        TopCardFind(); //寻找浮面牌
        SunLockCard();  //巡游牌锁解析
        LightCard();    //高亮处理
        for (int i = 0; i < level.List_TopCards.Count; i++) { //浮面牌处理
            KeyValuesUpdate k = new KeyValuesUpdate("FaceToOne",level.List_TopCards[i]);
            MessageCenter.SendMessage("Card",k);
        }        
    }
    /// <summary>
    /// Removes every uncovered click == 1 card. Each AreaClikCard call rebuilds List_TopCards, and
    /// the loop reads the rebuilt list at its next index.
    /// </summary>
    void AutoClickCard() { //自动点击
        for (int i = 0; i < level.List_TopCards.Count; i++) {
            if (level.Dic_AreaCards[level.List_TopCards[i]].click == 1) { // 9点击锁牌
                Debug.Log("点击");
                AreaClikCard(level.List_TopCards[i]); //点击牌加入撤销表
                AreaLockCard();//解锁锁上牌 
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("CardUnLock",0));  //点击提示
            }
        }
    }

    /// <summary>
    /// Decides whether the area card can go onto lostCard. Normally the points must differ by 1 or
    /// 12, so 7 goes on 8 and A (1) goes on K (13). A type 9 card matches by equal color instead,
    /// or on any discard of color 5 (item cards). A type 3 discard (wild item) or a click == 1 area
    /// card matches anything. Even then, the card is refused when lockCard is 1 or a type 10 card
    /// blocks it.
    /// </summary>
    bool LostVsAreaCard(Card lostCard, Card AreaCard,int Arealistid) { //匹配牌
        bool LVA = false;
        bool falldown = false;
        bool locksun = level.List_TopSunLock.Contains(Arealistid); //巡游牌锁
        if (AreaCard.type == 9) { //万能牌
            falldown = AreaCard.color == lostCard.color || lostCard.color == 5;
        }else{
            falldown = (System.Math.Abs(lostCard.point - AreaCard.point) == 1)||
                        System.Math.Abs(lostCard.point - AreaCard.point) == 12;                     
        }
        if (falldown | lostCard.type == 3 | AreaCard.click == 1) { //万能牌   已使用过的万能牌  9点击锁牌
            if (AreaCard.lockCard != 1 && !locksun) {//被锁住
                LVA = true;
            }
        }
        return LVA;
    }
  
    void iniItemShow() { 
        MessageCenter.SendMessage("UI",
            new KeyValuesUpdate("ItemShow",0));
    }

    /// <summary>
    /// Plays a matched area card, adding score and combo first. A type 8 or 9 card, unless the
    /// discard top is a wild (type 3), consumes the discard top: that card is animated to it and
    /// removed, and the area card stays. Any other card moves onto the discard pile with an undo
    /// entry.
    /// </summary>
    void AreaToLostCard(int p) { //区域牌点击处理
        AddPower(p);
        AddScore();
        if(level.Dic_AreaCards[p].type ==7){ //巡游牌数量记录
            EnergyCardNum --;
            if (EnergyCardNum ==0 && !keeperUnLock) { //管理员牌解锁处理
                foreach (var v in level.Dic_AreaCards.Values) {
                    if (v.type == 6) {
                        v.lockCard = 0;
                    }
                }
                keeperUnLock = true;
                MessageCenter.SendMessage("Card",new KeyValuesUpdate("KeeperFace",0));
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("KeeperUnLock",0));
            }
        }
        // If consuming the discard empties the discard ids, a hand card is drawn at once, with no
        // undo entry and no combo reset. Otherwise the whole undo list is cleared.
        if((level.Dic_AreaCards[p].type ==8 || level.Dic_AreaCards[p].type ==9) &&
            level.List_LostCards[level.List_LostCards.Count-1].type !=3) { //BOSS牌处理
                    float[] f = new float[3]{
                        LostTopNum.Peek(),
                        level.Dic_AreaCards[p].Pos.x, level.Dic_AreaCards[p].Pos.y
                        };
                    MessageCenter.SendMessage("Card", 
                    new KeyValuesUpdate("BOSSLastCardMove",f)); //10 11
                    MessageCenter.SendMessage("Card", 
                    new KeyValuesUpdate("BOSSHit",p)); //10 11
                    level.List_LostCards.RemoveAt(level.List_LostCards.Count-1);
                    LostTopNum.Pop();
                    if(LostTopNum.Count == 0) {
                        HandToLastCards(true,false); //记录撤销
                    }else {
                        RemoveUodoList(true);
                    }
        }else {
            // Undo entry keyed by the area key p; UndoCommon sees p >= 0 and returns the card to
            // the area.
            AddUodoList(level.Dic_AreaCards[p],p);
            LostTopNum.Push(p); //使用后表序号记录
            level.List_LostCards.Add(level.Dic_AreaCards[p]);
            level.Dic_AreaCards.Remove(p);
            MessageCenter.SendMessage("Card", new KeyValuesUpdate("AreaToLost",p));
        }
        TopCardFind();
        SunLockCard(); 
        LightCard();   
        for(int i = 0; i < level.List_TopCards.Count; i++) { //浮面牌处理
            KeyValuesUpdate k = new KeyValuesUpdate("FaceToOne",level.List_TopCards[i]);
            MessageCenter.SendMessage("Card",k);           
        }
    }

    /// <summary>
    /// Removes a click-lock card from the area and refreshes the top, blocked and highlight state,
    /// adding no undo entry and no score.
    /// </summary>
    void AreaClikCard(int p){ //区域牌点击锁牌处理
        level.Dic_AreaCards.Remove(p);
        TopCardFind();
        SunLockCard();
        LightCard();
        for(int i = 0; i < level.List_TopCards.Count; i++) { //浮面牌处理
            KeyValuesUpdate k = new KeyValuesUpdate("FaceToOne",level.List_TopCards[i]);
            MessageCenter.SendMessage("Card",k); 
        }
        KeyValuesUpdate k2 = new KeyValuesUpdate("AreaClikCard",p);
        MessageCenter.SendMessage("Card",k2); 
    }
   /// <summary>
   /// Turns every gift card (type 4) into an ordinary unlocked type 1 card, and turns it face up if
   /// it is already uncovered.
   /// </summary>
   void AreaLockCard() { //解锁广播
       foreach (int p in level.Dic_AreaCards.Keys) {
           if (level.Dic_AreaCards[p].type == 4) { //礼物牌解锁
               level.Dic_AreaCards[p].type = 1;
               level.Dic_AreaCards[p].lockCard = 0;
               MessageCenter.SendMessage("Card",new KeyValuesUpdate("AreaLockCard",p));
                   if (level.List_TopCards.Contains(p)) {
                       MessageCenter.SendMessage("Card",new KeyValuesUpdate("FaceToOne",p));
                   }
               
           }      
       }
        LightCard();
    }
    /// <summary>
    /// Counts type 7 cards at deal time; when plays bring the count to zero, the type 6 cards
    /// unlock.
    /// </summary>
    void iniEnergyCardNum() {
        foreach (int p in level.Dic_AreaCards.Keys) {
            if (level.Dic_AreaCards[p].type ==7) {
                EnergyCardNum++;
            }
        }
    }

    /// <summary>
    /// Reverses the last area play. The discard top goes back into the area under key p, and the
    /// undo entry and discard id are popped. The top cards from before the undo are saved first for
    /// LastToAreaLock, which runs when Lock/UndoArea comes back. A returning type 7 card raises
    /// EnergyCardNum again.
    /// </summary>
    void LastToAreaCards(int p) {//还原由使用过的牌组上一张
        last_TopCards.Clear();
        for(int i = 0 ; i< level.List_TopCards.Count; i ++) {
            if (level.List_TopCards.Count ==0) {
                return;
            }
            int n = level.List_TopCards[i];
            last_TopCards.Add(n);
        }
        if (level.List_LostCards[level.List_LostCards.Count-1].type == 7) {
            EnergyCardNum ++;
        }
        // Sent before the undo entry is popped, because the message carries that entry.
        KeyValuesUpdate k = new KeyValuesUpdate("LostToArea", level.list_Undo[level.list_Undo.Count-1]);
        MessageCenter.SendMessage("Card", k);
        level.Dic_AreaCards.Add(p,level.List_LostCards[level.List_LostCards.Count-1]);
        level.List_LostCards.RemoveAt(level.List_LostCards.Count-1);    //撤销还原记录
        RemoveUodoList(false);
        LostTopNum.Pop();
    }

     /// <summary>
     /// After an area undo, cards that were uncovered but are covered again are turned face down,
     /// but only those that started face down according to Ini_AreaCards.
     /// </summary>
     void LastToAreaLock(){
       for (int i = 0; i < last_TopCards.Count; i++) { //锁住牌处理添加管理员牌的判断
        Debug.Log(last_TopCards[i]);
           if (!level.List_TopCards.Contains(last_TopCards[i]) && Ini_AreaCards[last_TopCards[i]].face == 0) {
               KeyValuesUpdate k = new KeyValuesUpdate("FaceToZero",last_TopCards[i]);
               MessageCenter.SendMessage("Card",k);   
           }
       }
       LightCard();
    }
    /// <summary>
    /// One free undo per level load; the UI gets "free,paid", for example "1,3".
    /// </summary>
    void iniUndo () {
        level.FreeUndo = 1;
        string undo = level.FreeUndo.ToString()+","+Singleton<Game>.Instance.PlayerData.Undo.ToString();
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("UndoNum",undo));
    }
    /// <summary>
    /// Spends the free undo first, then one from PlayerData.Undo.
    /// </summary>
    void RemeveUndo() {
        if (level.FreeUndo == 1) {
            level.FreeUndo--;
        }else{
            Singleton<Game>.Instance.PlayerData.Undo --;
        }
        string undo = level.FreeUndo.ToString()+","+Singleton<Game>.Instance.PlayerData.Undo.ToString();
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("UndoNum",undo));        
    }
    /// <summary>
    /// A negative listid means the last move was a draw; otherwise it is the area key to restore,
    /// and only that case takes the move's score back. UndoLock stays set until the Lock listener
    /// hears the animation finished, and the combo is reset either way.
    /// </summary>
    void UndoCommon() {
            if (level.list_Undo[level.list_Undo.Count-1].listid<0){ //上次为手牌
            LastToHandCards(); //上次牌还原手牌
            }else{
                LastToAreaCards(level.list_Undo[level.list_Undo.Count-1].listid); //上次牌还原区域
                RemoveScore();//撤销分数
            }
            UndoLock = true;
            RemovePower();
    }
    void AddUndo() {

    }
    /// <summary>
    /// A card is uncovered when no card with a larger key overlaps it; a larger listid comes later
    /// in the prefab and is treated as lying above. The cost is quadratic in the area size.
    /// </summary>
    void TopCardFind() {
        level.List_TopCards.Clear();
        foreach (int p in level.Dic_AreaCards.Keys) { //循环寻找浮面牌
            bool cheak = true;
            foreach (int c in level.Dic_AreaCards.Keys) {
                if(p < c) { //排序序号大的浮面
                    if (RectVsRect(level.Dic_AreaCards[p],level.Dic_AreaCards[c])) {
                        cheak = false;
                        break;
                    }
                }
            }
            if (cheak) {
                level.List_TopCards.Add(p);
            }
        }
    }

        /// <summary>
        /// Clears all highlights (-99), recomputes List_SeletCards and the A/K tip, then highlights
        /// each selectable id when Tile is on. The hand id is highlighted the same way when it is
        /// the only choice.
        /// </summary>
        void LightCard() { //高亮处理
            MessageCenter.SendMessage("Card", new KeyValuesUpdate("Light",-99));
            SeletCards();
            AKTip();
            if (Tile) {
                foreach (var item in level.List_SeletCards) {
                    KeyValuesUpdate k = new KeyValuesUpdate("Light",item);
                    MessageCenter.SendMessage("Card", k);
                }
            }
        }

    /// <summary>
    /// Fills List_TopSunLock with every uncovered non-type-10 card within Const.int_SunLockArea of
    /// an uncovered type 10 card; a covered type 10 card blocks nothing. Blocked cards fail
    /// LostVsAreaCard and are skipped by UseLightPower.
    /// </summary>
    void SunLockCard (){ //锁住牌
        level.List_TopSunLock.Clear();
        foreach (int item in level.List_TopCards) {
            if(level.Dic_AreaCards[item].type ==10) {
                foreach (int item2 in level.List_TopCards) {
                    if(level.Dic_AreaCards[item2].type != 10) {
                        if((level.Dic_AreaCards[item].Pos - level.Dic_AreaCards[item2].Pos).magnitude<=Const.int_SunLockArea){
                            if (!level.List_TopSunLock.Contains(item2)) {
                                level.List_TopSunLock.Add(item2);
                            }
                        }
                    }
                }
            }
        }
        MessageCenter.SendMessage("Card", new KeyValuesUpdate("SunLock",level.List_TopSunLock));
    }

       /// <summary>
       /// Selectable cards are uncovered area cards that pass LostVsAreaCard against the discard
       /// top. When there are none but the hand has cards, HandTopNum becomes the single entry, so
       /// an empty list means no move at all, which callers answer by opening the buy form.
       /// </summary>
       void SeletCards () {
           level.List_SeletCards.Clear();
            foreach (var item in level.List_TopCards) { //选中牌处理
                if (LostVsAreaCard(
                    level.List_LostCards[level.List_LostCards.Count-1],
                    level.Dic_AreaCards[item],
                    item)
                ){
                    level.List_SeletCards.Add(item);
                }
            }
            if(level.List_SeletCards.Count == 0 && level.List_HandCards.Count != 0) { //手牌处理
                level.List_SeletCards.Add(HandTopNum);
            }
        }



    /// <summary>
    /// Appends addnum cards from the point table and starts a fresh shuffled 52-card table whenever
    /// it runs empty, so extra cards can repeat pairs already in play; then it respaces the hand.
    /// CreatHandCards creates the views separately.
    /// </summary>
    void AddHandCards (int addnum) { //增加手牌
        int handp = level.List_HandCards.Count;
        for (int i = 0; i < addnum; i++) {
        Card card = new Card();
            if (Lis_CardPoint.Count == 0) {
                iniCardPoint();
            }
            card.point = Lis_CardPoint[0].Point;
            card.color = Lis_CardPoint[0].Color;       
            card.face = 0;
            Lis_CardPoint.Remove(Lis_CardPoint[0]);
            level.List_HandCards.Add(card);
        } 
        SorthandCards();
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum",level.List_HandCards.Count));
        MessageCenter.SendMessage("Card", new KeyValuesUpdate("HandShow",0));
    }

    /// <summary>
    /// Draws the top hand card face up onto the discard pile. Each draw charges the light-power
    /// meter by one, capped at Const.int_LightPowerMax, unless LPlock is set. NoUodo skips the undo
    /// entry, and removepower=false keeps the combo, as when AreaToLostCard refills an emptied
    /// discard pile.
    /// </summary>
    void HandToLastCards(bool NoUodo = false,bool removepower = true) { //手牌处理
        level.HandTime++;
        if (!LPlock) {
            level.LightPower ++;
        }
        if (level.LightPower >= Const.int_LightPowerMax) {
            level.LightPower = Const.int_LightPowerMax;
            if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(7)) {
                NewTip(7,100106,6);
            }
        }
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("LightPowerScore",level.LightPower));
        if (!NoUodo) {
            AddUodoList(level.List_HandCards[0],HandTopNum); //记录
        }
        if (removepower) { //撤销进度条
            RemovePower();
        }
        
        LostTopNum.Push(HandTopNum); //使用后表序号记录
        level.List_HandCards[0].face = 1;
        level.List_LostCards.Add(level.List_HandCards[0]);
        level.List_HandCards.Remove(level.List_HandCards[0]);

        KeyValuesUpdate k = new KeyValuesUpdate("HandToLost",HandTopNum);
        MessageCenter.SendMessage("Card", k);
        // Hand ids are consecutive, so the next hand card's id is one higher.
        HandTopNum ++;

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum",
                                                    level.List_HandCards.Count));
        LightCard();
    }

    /// <summary>
    /// Reverses a draw. The discard top goes face down back to the front of the hand, HandTopNum
    /// steps back, and the light-power meter loses one, never going below 0. The score is untouched
    /// because draws add none.
    /// </summary>
    void LastToHandCards () {
        KeyValuesUpdate k = new KeyValuesUpdate("LostToHand",level.list_Undo[level.list_Undo.Count-1].listid);
        MessageCenter.SendMessage("Card", k);
        level.List_LostCards[level.List_LostCards.Count-1].face = 0;
        level.List_HandCards.Insert(0,level.List_LostCards[level.List_LostCards.Count-1]);
        level.List_LostCards.RemoveAt(level.List_LostCards.Count-1);
        RemoveUodoList(false);
        LostTopNum.Pop();
        HandTopNum --;
        level.LightPower --;
        if (level.LightPower < 0) {
            level.LightPower = 0;
        }
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("LightPowerScore",level.LightPower));
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum",level.List_HandCards.Count));
        LightCard();
    }

    /// <summary>
    /// Spaces the hand evenly by index from Handpos_x to Handpos_x - HandWight; for example, 5
    /// cards sit at 0, 1/4, 2/4, 3/4 and 4/4 of HandWight.
    /// </summary>
    void SorthandCards() {
        int handnum = 0;
        foreach (var item in level.List_HandCards) {
            if (level.List_HandCards.Count == 0) {
                item.Pos.x = Const.int_Handpos_x;
            }else {
            item.Pos.x =  Const.int_Handpos_x-Const.int_HandWight * handnum / (level.List_HandCards.Count-1);}
            item.Pos.y = Const.int_Handpos_y;
            handnum++;
        }
    }

    /// <summary>
    /// With ini == 0, creates views for the whole hand with new ids continuing after HandLastNum,
    /// makes the first one HandTopNum, and highlights it if it is selectable. Otherwise only the
    /// last ini cards get views, in list order (ini 4 with 10 cards gives indexes 6, 7, 8, 9), each
    /// with a short award animation.
    /// </summary>
    void CreatHandCards(int ini = 0) {
        if (ini==0) {
            for(int i = 0; i<level.List_HandCards.Count; i++) {
                bool seletTile = false;
                HandLastNum ++; 
                Card card = new Card();
                    if(i == 0) {
                        HandTopNum = HandLastNum;
                        if (level.List_SeletCards.Contains(HandTopNum) && Tile) {
                            seletTile = true;
                        }
                    }
                    card.CreateCardArea(
                        level.List_HandCards[i],
                        HandLastNum,Enum_CardShowType.Hand,
                        seletTile);
            }
        }else {
            for(int i = ini-1; i>=0 ; i--) {
                bool seletTile = false;
                HandLastNum ++; 
                Card card = new Card();          
                card.CreateCardArea(
                    level.List_HandCards[level.List_HandCards.Count-1-i],
                    HandLastNum,Enum_CardShowType.Hand,
                    seletTile); 
                StartCoroutine(waitHandAward(0.02f,HandLastNum));
            }
        }
    }

    void CreatAreaCards () {
        for (int i = 0; i < level.Dic_AreaCards.Count; i++) {
            Card card = new Card();
            bool seletTile = false;
            bool locksun = false;
            if (level.List_SeletCards.Contains(i) && Tile) {
                seletTile = true;
            }
            if (level.List_TopSunLock.Contains(i)) {
                locksun = true;
            }
            card.CreateCardArea(
                level.Dic_AreaCards[i],i,
                Enum_CardShowType.Area,
                seletTile, //提示闪光
                locksun);  //锁住效果                
            }
    }

    /// <summary>
    /// Each initial discard card gets id -1 (CreatcardNum before any item is made), pushed from the
    /// last card to the first.
    /// </summary>
    void CreatLastCards() {
        for (int i = level.List_LostCards.Count-1; i>=0; i--) {
            Card card = new Card();
            LostTopNum.Push(CreatcardNum);
            card.CreateCardArea(
                level.List_LostCards[i],
                LostTopNum.Peek(),
                Enum_CardShowType.Lost,
                false,
                false
                );
        }
    }

    /// <summary>
    /// Stores only the card's id, position, rotation and its key or hand id as listid; on undo, the
    /// card itself is taken back from the discard pile.
    /// </summary>
    void AddUodoList(Card card,int p) {
        CardTile c = new CardTile();
        c.id = card.id;
        c.Pos = card.Pos;
        c.Rot = card.Rot;
        c.listid = p;
        level.list_Undo.Add(c);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("UndoReady", 0));
    }

    /// <summary>
    /// all=true drops every entry and every stored move score. Otherwise only the last entry is
    /// popped, and RemoveScore pops the score separately. The UI is told when nothing is left to
    /// undo.
    /// </summary>
    void RemoveUodoList(bool all = false) {
        if (all) {
            level.list_Undo.Clear();
            UndoScore.Clear();
        }else {
            level.list_Undo.RemoveAt(level.list_Undo.Count-1);
        }
        if (level.list_Undo.Count == 0) {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("UndoLock", 0));
        }
    }

    /// <summary>
    /// Each play in a combo is worth 10 more than the one before: the first play after a reset
    /// scores 100 and the third scores 120. The amount is also stored for undo.
    /// </summary>
    void AddScore() {
        level.Score += 100 + 10 * PowerNum;
        UndoScore.Push(100 + 10 * PowerNum);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("Score", level.Score));
        StarLevel();
        PowerNum ++;
    }
    /// <summary>
    /// Stars use the Game's selected level, not the SeletLevel field, which may be a tutorial id.
    /// Each threshold must be strictly exceeded, and later checks overwrite earlier ones.
    /// </summary>
    void StarLevel() {
            if(level.Score > Singleton<Game>.Instance.
                    StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star01) {
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("Star",1));
                level.Star = 1;
            }
            if(level.Score > Singleton<Game>.Instance.
                    StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star02) {
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("Star",2));
                level.Star = 2;
            }
            if(level.Score > Singleton<Game>.Instance.
                    StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star03) {
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("Star",3));
                level.Star = 3;
            }
    }
    
    void RemoveScore() {
        level.Score -= UndoScore.Pop();
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("Score", level.Score));
    }

    /// <summary>
    /// Raises the combo meter by one and updates three cumulative box bars. With BoxPowerNeed
    /// {5,5,10}, the thresholds are 5, 10 and 20: Power 3 shows bar 1 at 0.6 with "2" left, exactly
    /// 5 and exactly 10 each add four hand cards, exactly 20 opens the reward box, and above 20
    /// only the effect plays. A remaining count of 0 is shown as an empty label.
    /// </summary>
    void AddPower(int p) { //连击处理    
        EffectsAE effectsAE = new EffectsAE();
        Vector3 spownPos;
        Vector3 startPos = new Vector3(0f,400f,0);
        string path = Const.Effects_AE + "CardAE";
        // Negative ids (hand and item cards) have no area position, so the effect starts at the
        // discard pile.
        if (p<0) {
            spownPos.x = Const.int_LastHandpos_x;
            spownPos.y = Const.int_LastHandpos_y;
            spownPos.z = 0f;
        }else {
            spownPos = level.Dic_AreaCards[p].Pos;}
        level.Power ++;
        float maximum = level.BoxPowerNeed[0]+level.BoxPowerNeed[1]+level.BoxPowerNeed[2];
        float max2 = level.BoxPowerNeed[0]+level.BoxPowerNeed[1];
        float max1 = level.BoxPowerNeed[0];
        if (level.Power > maximum) {
                startPos.x =400;
                effectsAE.Play(path,spownPos,1.0f,startPos,level.Power);
        }else if(level.Power > max2) {
            // Each equality fires only once: RemovePower never drops Power below a threshold
            // already reached, and the next AddPower puts it one above.
            if (level.Power == maximum) {
                LevelBox3(Goldbox);
                boxlockEndGame = true;
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("BoxShow",3));
            }
            startPos.x =200;
            effectsAE.Play(path,spownPos,1.0f,startPos,level.Power);
            float i = (level.Power - max2)/level.BoxPowerNeed[2];
            string x = System.Math.Max((int)level.BoxPowerNeed[2] - (int)level.Power+(int)max2,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox3", x ));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power2",i));
        }else if(level.Power > max1) {
            if (level.Power == max2) {
                AddHandCards(4);
                CreatHandCards(4);
                MessageCenter.SendMessage("UI",new KeyValuesUpdate("BoxShow",2));
            }
            effectsAE.Play(path,spownPos,1.0f,startPos,level.Power);
            float i = (level.Power - max1)/level.BoxPowerNeed[1];
            string x = System.Math.Max((int)level.BoxPowerNeed[1] - (int)level.Power+(int)max1,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox2", x )); 
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power1",i));
        } else if(level.Power == max1) {
            AddHandCards(4);
            CreatHandCards(4);
            if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(6)) {
                NewTip(6,100105,5);
            }
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("BoxShow",1));
            float i = level.Power / level.BoxPowerNeed[0];
            string x = System.Math.Max((int)level.BoxPowerNeed[0] - (int)level.Power,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox1", x ));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power",i));
            startPos.x = -200;
            effectsAE.Play(path,spownPos,1.0f,startPos,level.Power);
        }else {
            float i = level.Power / level.BoxPowerNeed[0];
            string x = System.Math.Max((int)level.BoxPowerNeed[0] - (int)level.Power,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox1", x ));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power",i));
            startPos.x = -200;
            effectsAE.Play(path,spownPos,1.0f,startPos,level.Power);
        }
    }

    /// <summary>
    /// Plays the light-power effect between the cleared card's position and a fixed point by the
    /// meter.
    /// </summary>
    void LightPowerAe (int p) { //点亮能量特效    
        EffectsAE effectsAE = new EffectsAE();
        Vector3 spownPos;
        Vector3 startPos = new Vector3(0f,400f,0);
        string path = Const.Effects_AE + "LpAE"; //点亮LP的特效
        spownPos.x = Const.int_LightPower_x; //初始位置不动
        spownPos.y = -350f;
        spownPos.z = 0f;
        startPos = level.Dic_AreaCards[p].Pos;
        effectsAE.Play(path,spownPos,0.2f,startPos,1.0f);
    }

    /// <summary>
    /// Breaks the combo: the score bonus restarts at 100, and Power falls back to the last
    /// threshold reached, so earned boxes stay earned but progress toward the next one is lost.
    /// With {5,5,10}, Power 13 becomes 10 with the third bar empty and "10" left, and Power 4
    /// becomes 0.
    /// </summary>
    void RemovePower() { //撤销连击
        PowerNum = 0;
        float maximum = level.BoxPowerNeed[0]+level.BoxPowerNeed[1]+level.BoxPowerNeed[2];
        float max2 = level.BoxPowerNeed[0]+level.BoxPowerNeed[1];
        float max1 = level.BoxPowerNeed[0];
        if (level.Power >=  maximum) {
            level.Power = maximum;
        }else if(level.Power >= max2) {
            level.Power = max2;
            float i = (level.Power - max2)/level.BoxPowerNeed[2];
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power2",i));
            string x = System.Math.Max((int)level.BoxPowerNeed[2] - (int)level.Power+(int)max2,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox3", x ));
        }else if(level.Power >= max1) {
            level.Power = max1;
            float i = (level.Power - max1)/level.BoxPowerNeed[1];
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power1",i));
            string x = System.Math.Max((int)level.BoxPowerNeed[1] - (int)level.Power+(int)max1,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox2", x )); 
        } else {
            level.Power = 0;
            float i = level.Power / level.BoxPowerNeed[0];
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power",i));
            string x = System.Math.Max((int)level.BoxPowerNeed[0] - (int)level.Power,0).ToString();
            if (x =="0") {x ="";}
            MessageCenter.SendMessage("UI",new KeyValuesUpdate("goldbox1", x ));
        }
    }

    /// <summary>
    /// Goldbox stays true only while this level has never paid out the large box, and it decides
    /// which box LevelBox3 builds.
    /// </summary>
    void inilevelBoxAward () { //初始获得大箱子
        if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBox(Singleton<Game>.Instance.SeletLevel)) {
            Goldbox = false;
        }
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("inigoldbox",Goldbox));
    }

    /// <summary>
    /// Builds the reward box when the combo reaches its last threshold. The first time for a level,
    /// it holds eight items (four from the S pool, three M, one L at index 7), with odds from level
    /// data in ten-thousandths. After that, it holds four items (three S, one M), and the M item is
    /// won a quarter of the time. The won item is granted at once and then moved to the end of the
    /// list shown to the player.
    /// </summary>
    void LevelBox3(bool num8 = true) { //箱子序号num8 第一个三种全部随机   特等物品在大箱子中  
    float Maxlike = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].Award_BOX_S/10000f;
    float Mediumlike = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].Award_BOX_M/10000f;
    float Minilike = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].Award_BOX_L/10000f;
        if (num8) {
            for(int i = 0; i < 8; i ++) {
                Award_item award_Item = new Award_item();
                if(i < 4) {
                    award_Item = Tools.GetAward_item(Const.int_BoxAward_S)[0];
                }
                if( i >= 4 && i< 7) {
                    award_Item = Tools.GetAward_item(Const.int_BoxAward_M)[0];
                }
                if (i == 7) {
                    award_Item = Tools.GetAward_item(Const.int_BoxAward_L)[0];
                }
                _List_award_item.Add(award_Item);
            }
            // With S 6000, M 3000 and L 1000, a roll of 0.42 picks an S slot, 0.72 an M slot and
            // 0.95 the L slot. A roll that falls in no range keeps index 0.
            float roll =Random.Range(0,10000)/10000f;
            int awardindex = 0;
            if (roll <= Maxlike) {
                awardindex = Random.Range(0,4);
            }
            if (roll > Maxlike && roll < Mediumlike+Maxlike) {
                awardindex = Random.Range(4,7);
            }               
            if (roll >= 1f-Minilike) {
                awardindex = 7;
            }   
            // awardbigbox follows the L item: it stays at 7 when the L item is won and moved to
            // the end, and otherwise removing an earlier winner shifts it to 6.
            if (awardindex == 7) {
                awardbigbox = 7;
            }else {
                awardbigbox =6;
            }
            Debug.Log("awardindex="+awardindex+"seed="+roll);
            Award_item award_item2 = _List_award_item[awardindex];
            Singleton<Game>.Instance.PlayerData.SetItem(award_item2.item_id,award_item2.num);
            _List_award_item.RemoveAt(awardindex); //去除中间项
            _List_award_item.Add(award_item2);
            Singleton<Game>.Instance.PlayerData.SetLevelGoldBox(Singleton<Game>.Instance.SeletLevel);
            Debug.Log("_List_award_item1="+_List_award_item.Count);
            UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Box_Award);
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("GoldBox",_List_award_item));
        }else {
            for(int i = 0; i < 4; i ++) {
                Award_item award_Item = new Award_item();
                if(i <3 ) {
                    award_Item = Tools.GetAward_item(Const.int_BoxAward_S)[0];
                }
                if(i ==3 ) {
                    award_Item = Tools.GetAward_item(Const.int_BoxAward_M)[0];
                }
                _List_award_item.Add(award_Item);
            }
            float roll =  Random.Range(0f,1f);
             int awardindex = 0;
             if (roll <= 0.75f) {
                 awardindex = Random.Range(0,3);
             }else{
                 awardindex = 3;
             }
             // The same for the M item: 3 when it is won, otherwise shifted to 2.
             if (awardindex == 3) {
                awardbigbox = 3;
            }else {
                awardbigbox =2;
            }
            Debug.Log("awardindex="+awardindex);
            Award_item award_item2 = _List_award_item[awardindex];
            Singleton<Game>.Instance.PlayerData.SetItem(award_item2.item_id,award_item2.num);
            _List_award_item.RemoveAt(awardindex); //去除中间项
            _List_award_item.Add(award_item2);
            UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Box_Award);
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("GoldBox",_List_award_item));
        }
    }

    /// <summary>
    /// Reveals the box after the player picks slot _itemNum; slot ids start at 9000. The picked
    /// slot always shows the won item, which is last in the list, with fourth value 1. The other
    /// slots show the remaining items in the order from Tools.RandListInt, with fourth value 3. The
    /// last value is 1 when the item shown is the one at awardbigbox.
    /// </summary>
    void faceBox(int _itemNum) {
        List<int> arr = Tools.RandListInt(_List_award_item.Count-1);   //  随机顺序
        int lastI = 0;
        for(int i = 0 ; i < _List_award_item.Count; i++) {
            List<int> list = new List<int>();
            if (_itemNum == i+9000) {
                list.Add(i+9000);
                list.Add(_List_award_item[_List_award_item.Count-1].item_id);
                list.Add(_List_award_item[_List_award_item.Count-1].num);
                list.Add(1);
                if (awardbigbox == _List_award_item.Count-1) {
                   list.Add(1);
                }else {
                   list.Add(0);
                }
            }else {
                list.Add(9000+i);
                list.Add(_List_award_item[arr[lastI]].item_id);
                list.Add(_List_award_item[arr[lastI]].num);
                list.Add(3);
                    if (arr[lastI] == awardbigbox) {
                    list.Add(1);
                }else {
                    list.Add(0);
                }
                lastI++;   
            }
                MessageCenter.SendMessage("AwardBox",new KeyValuesUpdate("AwardBox",list));
        }
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("ClosedAwardBox",3f));
        // awardlock stops a second pick, and clearing boxlockEndGame lets a finished area end the
        // game three seconds later.
        awardlock = true;
        boxlockEndGame = false;
        MessageCenter.SendMessage("UI",
        new KeyValuesUpdate("ConisShow",Singleton<Game>.Instance.PlayerData.Coins));
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("ItemShow",0));
        if (level.Dic_AreaCards.Count==0 && !boxlockEndGame) {
            StartCoroutine(waitEndGame(3));
        }
    }

    /// <summary>
    /// Adds Const.int_HandScore for every card left in the hand. Unlocks the next level when this
    /// was the player's newest one and not the last level, and saves score and stars only when the
    /// score beats the stored best.
    /// </summary>
    void GameWin() {
        level.Score += level.List_HandCards.Count*Const.int_HandScore;
        MessageCenter.SendMessage("UI",new KeyValuesUpdate("EndWin",0));
        if(Singleton<Game>.Instance.SeletLevel == Singleton<Game>.Instance.PlayerData.MaxLevel) {
            if(Singleton<Game>.Instance.PlayerData.MaxLevel<Singleton<Game>.Instance.LastLevel) {
                Singleton<Game>.Instance.NewLevel = true;
                Singleton<Game>.Instance.PlayerData.MaxLevel ++;    
            }else{
                Singleton<Game>.Instance.NewLevel = false;
            }           
        }else{
            Singleton<Game>.Instance.NewLevel = false;
        }
        if (Singleton<Game>.Instance.PlayerData.GetLevelScore(Singleton<Game>.Instance.SeletLevel) < level.Score) {
            Singleton<Game>.Instance.PlayerData.SetLevelScore(Singleton<Game>.Instance.SeletLevel,level.Score);
            Singleton<Game>.Instance.NewScore = true;
            if(level.Score > Singleton<Game>.Instance.
                    StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star01) {
                Singleton<Game>.Instance.PlayerData.SetLevelStar(Singleton<Game>.Instance.SeletLevel,1); 
            }
            if(level.Score > Singleton<Game>.Instance.
                    StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star02) {
                Singleton<Game>.Instance.PlayerData.SetLevelStar(Singleton<Game>.Instance.SeletLevel,2); 
            }
            if(level.Score > Singleton<Game>.Instance.
                    StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star03) {
                Singleton<Game>.Instance.PlayerData.SetLevelStar(Singleton<Game>.Instance.SeletLevel,3); 
            }
        }else {
            Singleton<Game>.Instance.NewScore = false;
        }
        StartCoroutine(waitHandScore(0.5f));
    }

    /// <summary>
    /// Uses one owned item: the count goes down, the undo list is cleared, input is blocked with
    /// UndoLock, and after 1.3 seconds CreadItemCard creates the item card and releases the lock.
    /// </summary>
    void useItem(int itemIndex) { //道具效果
        addItem(itemIndex,-1);
        MessageCenter.SendMessage("UI", 
        new KeyValuesUpdate("ItemShow",0));
        MessageCenter.SendMessage("UI",
        new KeyValuesUpdate("ItemUseAnim",itemIndex));
        RemoveUodoList(true);
        UndoLock = true;
        StartCoroutine(waitCreatItemCard(1.3f,itemIndex));
    }
    /// <summary>
    /// Indexes 0-8 map to Item_2..Item_9 and Item_Wild, and other indexes change nothing. num is +1
    /// for a purchase and -1 for a use.
    /// </summary>
    void addItem(int itemIndex,int num = 1) { //道具数量
        switch (itemIndex) {
            case 0:
                Singleton<Game>.Instance.PlayerData.Item_2 += num;
                break;
            case 1:
                Singleton<Game>.Instance.PlayerData.Item_3 += num;
                break;
            case 2:
                Singleton<Game>.Instance.PlayerData.Item_4 += num;
                break;
            case 3:
                Singleton<Game>.Instance.PlayerData.Item_5 += num;
                break;
            case 4:
                Singleton<Game>.Instance.PlayerData.Item_6 += num;
                break;
            case 5:
                Singleton<Game>.Instance.PlayerData.Item_7 += num;
                break;
            case 6:
                Singleton<Game>.Instance.PlayerData.Item_8 += num;
                break;
            case 7:
                Singleton<Game>.Instance.PlayerData.Item_9 += num;
                break;
            case 8:
                Singleton<Game>.Instance.PlayerData.Item_Wild += num;
                break;  
        }
    }

    /// <summary>
    /// Puts an item card on the discard pile with a new negative id from CreatcardNum, adding combo
    /// but no score and no undo entry. Index 8 gives a type 3 card with color 6, which
    /// LostVsAreaCard lets match any card. Every other index gives a type 2 card with color 5 and
    /// point index + 2, so index 0 is a 2 and index 7 a 9.
    /// </summary>
    void CreadItemCard(int index) {
        LostTopNum.Push(--CreatcardNum);
        AddPower(CreatcardNum);
        Card card = new Card();
        if (index == 8) { //万能牌
            card.type = 3;
            card.color = 6;
        }else {
            card.type =2;
            card.color = 5;
        }
        card.point = index + 2;
        card.face = 1;
        card.Pos.x = Const.int_LastHandpos_x;
        card.Pos.y = Const.int_LastHandpos_y;
        level.List_LostCards.Add(card);
        card.CreateCardArea(card,CreatcardNum,Enum_CardShowType.Lost,false,false);
        LightCard();
        UndoLock = false;
        SeletCards();
        if (level.List_HandCards.Count == 0 && level.List_SeletCards.Count == 0) {
            UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Buy);
        }
    }
    /// <summary>
    /// Overlap test for two cards. Centres closer than Const.int_CardWight always count as
    /// overlapping, and centres at Maxdistance or more never do. In between, each card becomes a
    /// 120 x 180 rectangle rotated by its z angle, and the cards overlap when any edge of one
    /// crosses any edge of the other.
    /// </summary>
    bool RectVsRect(Card cardA, Card cardB) { //矩形错切判读
        bool rectvsrect = false;
        float distance = (cardA.Pos-cardB.Pos).magnitude;
        if (distance < Const.int_CardWight) {
            return true;
        }
        if (distance < Maxdistance) {
            Vector2 A = new Vector2(60 , 90);
            A = posChenge(cardA.Pos,A,cardA.Rot.eulerAngles.z);
            Vector2 B = new Vector2(-60 , 90);
            B = posChenge(cardA.Pos,B,cardA.Rot.eulerAngles.z);
            Vector2 C = new Vector2(-60 , -90);
            C = posChenge(cardA.Pos,C,cardA.Rot.eulerAngles.z);
            Vector2 D = new Vector2(60 , -90);
            D = posChenge(cardA.Pos,D,cardA.Rot.eulerAngles.z);
            Vector2 a = new Vector2(60 , 90);
            a = posChenge(cardB.Pos,a,cardB.Rot.eulerAngles.z);
            Vector2 b = new Vector2(-60 , 90);
            b = posChenge(cardB.Pos,b,cardB.Rot.eulerAngles.z);
            Vector2 c = new Vector2(-60 , -90);
            c = posChenge(cardB.Pos,c,cardB.Rot.eulerAngles.z);
            Vector2 d = new Vector2(60 , -90);
            d = posChenge(cardB.Pos,d,cardB.Rot.eulerAngles.z);
            box box1 = new box(A,B,C,D);
            box box2 = new box(a,b,c,d);
            bool checkrectvsrect = false;
            foreach (var item1 in box1.List_line) {
                foreach (var item2 in box2.List_line) {
                    if (intersect(item1.a,item1.b,item2.a,item2.b)) {
                        checkrectvsrect = true;
                        break;
                    }
                    if (checkrectvsrect) {
                        break;
                    }
                }
            }
            if (checkrectvsrect) {
                rectvsrect = true;
            }
        }
        return rectvsrect;
    }
    /// <summary>
    /// Rotates pos by angel degrees (0.017453292 is pi/180) about the origin, then offsets it by
    /// posParent, turning a card-local corner into a layout position.
    /// </summary>
    Vector2 posChenge(Vector2 posParent,Vector2 pos,float angel) {
        Vector2 newPos = new Vector2();
        float Cos = Mathf.Cos(angel*0.017453292f);
        float Sin = Mathf.Sin(angel*0.017453292f);
        newPos.x = (pos.x * Cos - pos.y * Sin + posParent.x);
        newPos.y = (pos.y * Cos + pos.x * Sin + posParent.y);
        return newPos;
    }
    /// <summary>
    /// Cross product of (a - c) and (b - c). Its sign tells which side of the line through c and b
    /// point a lies on, and 0 means the three points are collinear.
    /// </summary>
    double mult(Vector2 a, Vector2 b, Vector2 c) {
        return (a.x-c.x)*(b.y-c.y)-(b.x-c.x)*(a.y-c.y);
    }
    /// <summary>
    /// Tests segment aa-bb against cc-dd. It rejects when the bounding boxes are apart, or when cc
    /// and dd lie strictly on the same side of line aa-bb, or aa and bb strictly on the same side
    /// of cc-dd. Touching ends and collinear overlaps count as intersecting.
    /// </summary>
    bool intersect(Vector2 aa, Vector2 bb, Vector2 cc, Vector2 dd) {
        if (System.Math.Max(aa.x, bb.x) < System.Math.Min(cc.x, dd.x)) {
            return false;
        }
        if (System.Math.Max(aa.y, bb.y) < System.Math.Min(cc.y, dd.y)) {
            return false;
        }
        if (System.Math.Max(cc.x, dd.x) < System.Math.Min(aa.x, bb.x)) {
            return false;
        }
        if (System.Math.Max(cc.y, dd.y) < System.Math.Min(aa.y, bb.y)) {
            return false;
        }
        if (mult(cc, bb, aa) * mult(bb, dd, aa) < 0) {
            return false;
        }
        if (mult(aa, dd, cc) * mult(dd, bb, cc) < 0) {
            return false;
        }
        return true;
    }    
    /// <summary>
    /// Runs CreadItemCard after the delay; the UndoLock set by useItem blocks input in the
    /// meantime.
    /// </summary>
    IEnumerator waitCreatItemCard(float time,int index) {
        yield return new WaitForSeconds(time);
        CreadItemCard(index);
        yield return null;
    }   

    IEnumerator waitHandToLast (float time) {
        yield return new WaitForSeconds(time);
        HandToLastCards(true,true);
        yield return null;
    } 

    IEnumerator waitHandAward (float time, int listid) {
        yield return new WaitForSeconds(time);
        MessageCenter.SendMessage("Card",new KeyValuesUpdate("AwardCardAnim",listid));
        yield return null;
    } 

    /// <summary>
    /// Started from faceBox, so the game ends only after the box reveal.
    /// </summary>
    IEnumerator waitEndGame (float time) { //开箱后结算
        yield return new WaitForSeconds(time);
        GameWin();
        yield return null;
    } 

    /// <summary>
    /// Animates each remaining hand card by id, from HandTopNum through HandLastNum, 0.05 s apart.
    /// Then it recomputes stars with the hand bonus GameWin already added and opens the end form
    /// with "score,star".
    /// </summary>
    IEnumerator waitHandScore (float time) { //手牌加分
    if (level.List_HandCards.Count != 0) {
        for (int i = HandTopNum; i < HandLastNum+1; i++) {
            yield return new WaitForSeconds(0.05f);
            MessageCenter.SendMessage("Card",new KeyValuesUpdate("HandScoreAnim",i));
        }
        yield return new WaitForSeconds(time);
    }
        StarLevel();
        UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_End);
        MessageCenter.SendMessage("UI",
        new KeyValuesUpdate("EndWin",level.Score+","+level.Star));
        yield return null;
    } 
}
