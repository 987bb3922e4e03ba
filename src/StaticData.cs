/*
 * Loads the game's static tables from Resources text assets into dictionaries keyed by id, and
 * adds a small table of tip text ids built in code. Each table loader gets the asset's lines from
 * Tools.GetData and skips the first two lines. It then splits each remaining line on '^' and
 * parses the columns by position into a new record. Tools reads these tables through Game's
 * StaticData for award rolls and language lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticData : Singleton<StaticData>
{
    /// <summary>
    /// Every dictionary is keyed by the id in a row's first column. Dictionary.Add throws
    /// ArgumentException on a repeated id, so ids must be unique within each table.
    /// </summary>
    public Dictionary<int, Card> Data_Cards = new Dictionary<int, Card>();
    public Dictionary<int, leveldata> Data_level = new Dictionary<int, leveldata>();
    public Dictionary<int, Languagedata> Data_Language = new Dictionary<int, Languagedata>();
    public Dictionary<int, Awarddata> Data_Award = new Dictionary<int, Awarddata>();
    public Dictionary<int, Achievedata> Data_Achieve = new Dictionary<int, Achievedata>();
    public Dictionary<int, newPlayerTip> Dic_NewPlayerTip = new Dictionary<int, newPlayerTip>();

    /// <summary>
    /// The loaders run one after another. A missing asset or a value int.Parse rejects throws out
    /// of Start, and every dictionary filled by a later loader stays empty.
    /// </summary>
    void Start()
    {
        LoadCards("cards");
        LoadLevel("level");
        LoadLanguage("language");
        LoadAward("award");
        LoadAchieve("achieve");
        LoadNewPlayerTip();
    }
    void LoadCards(string data)
    {
        string[] listdatas = Tools.GetData(data);


        for (int i = 2; i < listdatas.Length; i++)
        {
            string[] datas = listdatas[i].Split('^');
            // index moves one column to the right on each read, so the lines below must follow the
            // table's column order. A card row needs thirteen columns, or the read past the end
            // throws IndexOutOfRangeException.
            int index = 0;

            Card card = new Card();

            card.id = int.Parse(datas[index++]);
            card.name = datas[index++];
            card.icon = datas[index++];
            card.type = int.Parse(datas[index++]);
            card.click = int.Parse(datas[index++]);
            card.lockCard = int.Parse(datas[index++]);
            card.face = int.Parse(datas[index++]);
            card.point = int.Parse(datas[index++]);
            card.color = int.Parse(datas[index++]);
            card.hp = int.Parse(datas[index++]);
            card.awardid = int.Parse(datas[index++]);
            card.itemid = int.Parse(datas[index++]);
            card.itemnum = int.Parse(datas[index++]);
            

            Data_Cards.Add(card.id,card);
        }
    }
    void LoadLevel(string data)
    {
        
        string[] listdatas = Tools.GetData(data);

        // Uses the same positional layout as LoadCards with seventeen columns. Only the second
        // column, bg, is kept as text; the rest must parse as integers.
        for (int i = 2; i < listdatas.Length; i++)
        {
            string[] datas = listdatas[i].Split('^');
            int index = 0;

            leveldata level = new leveldata();

            level.id = int.Parse(datas[index++]);
            level.bg = datas[index++];
            level.level_Type = int.Parse(datas[index++]);
            level.level_Tile = int.Parse(datas[index++]);
            level.level_Award = int.Parse(datas[index++]);
            level.Award_BOX_S = int.Parse(datas[index++]);
            level.Award_BOX_M = int.Parse(datas[index++]);
            level.Award_BOX_L = int.Parse(datas[index++]);
            level.Star01= int.Parse(datas[index++]);
            level.Star02 = int.Parse(datas[index++]);
            level.Star03 = int.Parse(datas[index++]);
            level.point_1 = int.Parse(datas[index++]);
            level.color_1 = int.Parse(datas[index++]);
            level.point_2 = int.Parse(datas[index++]);
            level.color_2 = int.Parse(datas[index++]);
            level.point_3 = int.Parse(datas[index++]);
            level.color_3 = int.Parse(datas[index++]);
            Data_level.Add(level.id, level);
        }

    }
    void LoadLanguage(string data)
    {

        string[] listdatas = Tools.GetData(data);

        for (int i = 2; i < listdatas.Length; i++)
        {
            string[] datas = listdatas[i].Split('^');
            int index = 0;

            Languagedata language = new Languagedata();

            // A row has thirteen columns: the integer id, then twelve strings stored exactly as
            // they appear between the '^' marks. Text that itself contains '^' would shift every
            // later column.
            language.id = int.Parse(datas[index++]);
            language.cn = datas[index++];
            language.en = datas[index++];
            language.tw = datas[index++];
            language.es = datas[index++];
            language.de = datas[index++];
            language.fr = datas[index++];
            language.pt = datas[index++];
            language.kp = datas[index++];
            language.jp = datas[index++];
            language.ru = datas[index++];
            language.ae = datas[index++];
            language.it = datas[index++];
            Data_Language.Add(language.id, language);
        }

    }
    void LoadAward(string data)
    {
        string[] listdatas = Tools.GetData(data);

        for (int i = 2; i < listdatas.Length; i++)
        {
            string[] datas = listdatas[i].Split('^');
            int index = 0;

            Awarddata award = new Awarddata();
            award.id = int.Parse(datas[index++]);
            award.icon = int.Parse(datas[index++]);
            award.tile = datas[index++];
            // type stays a string; Tools.GetAward_item treats the exact value "Rand" differently
            // from any other.
            award.type = datas[index++];

            // After the four fixed columns, the rest of the row is read in groups of three: rand,
            // item_id, num. A group whose rand column is exactly "0" is skipped, so the trailing
            // columns 5000^3^1^0^0^0 keep one item. The trailing column count must be a multiple
            // of three, or j + 1 or j + 2 runs past the end and throws.
            for (int j = index; j < datas.Length; j+=3)
            {
                if (datas[j] == "0")
                    continue;
                Award_item temp = new Award_item();
                temp.rand = int.Parse(datas[j]);
                temp.item_id = int.Parse(datas[j + 1]);
                temp.num = int.Parse(datas[j + 2]);
                award.List_Award_Item.Add(temp);
            }
            Data_Award.Add(award.id, award);
                    
        }
    }
    /// <summary>
    /// Each row has five integer columns, read in this order.
    /// </summary>
    void LoadAchieve(string data)
    {
        string[] listdatas = Tools.GetData(data);

        for (int i = 2; i < listdatas.Length; i++)
        {
            string[] datas = listdatas[i].Split('^');
            int index = 0;

            Achievedata temp = new Achievedata();
            temp.id = int.Parse(datas[index++]);
            temp.type = int.Parse(datas[index++]);
            temp.level = int.Parse(datas[index++]);
            temp.target = int.Parse(datas[index++]);
            temp.num = int.Parse(datas[index++]);

            Data_Achieve.Add(temp.id, temp);
        }
    }
    /// <summary>
    /// Each key maps to an ordered list of text ids, kept in the order they are added below. Adding
    /// a key that is already present throws.
    /// </summary>
    void LoadNewPlayerTip()
    {
        newPlayerTip temp1 = new newPlayerTip();
        temp1.List_TextId.Add(100000);
        Dic_NewPlayerTip.Add(9001, temp1);
        newPlayerTip temp2 = new newPlayerTip();
        temp2.List_TextId.Add(100001);
        temp2.List_TextId.Add(100002);
        temp2.List_TextId.Add(100003);
        temp2.List_TextId.Add(100004);
        Dic_NewPlayerTip.Add(9003, temp2);

        newPlayerTip temp3 = new newPlayerTip();
        temp3.List_TextId.Add(100005);
        temp3.List_TextId.Add(100006);
        temp3.List_TextId.Add(100007);
        Dic_NewPlayerTip.Add(9007, temp3);

        newPlayerTip temp4 = new newPlayerTip();
        temp4.List_TextId.Add(100008);
        temp4.List_TextId.Add(100009);
        Dic_NewPlayerTip.Add(9012, temp4);

        newPlayerTip temp5 = new newPlayerTip();
        temp5.List_TextId.Add(100010);
        temp5.List_TextId.Add(100011);
        Dic_NewPlayerTip.Add(9018, temp5);

        newPlayerTip temp6 = new newPlayerTip();
        temp6.List_TextId.Add(100012);
        Dic_NewPlayerTip.Add(9036, temp6);

        newPlayerTip temp7 = new newPlayerTip();
        temp7.List_TextId.Add(100013);
        temp7.List_TextId.Add(100014);
        temp7.List_TextId.Add(100015);
        Dic_NewPlayerTip.Add(9056, temp7);
    }

}
