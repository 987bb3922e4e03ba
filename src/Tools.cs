/*
 * Static helpers for the game: building a level's tile list from a prefab, reading table text from
 * Resources, saving and loading player data as JSON, shuffling index lists, rolling award items,
 * and filling UI text in the player's language. The award and text helpers reach StaticData and
 * PlayerData through Singleton<Game>, so those must be loaded first. Award rolls draw from 0 to
 * 9999 and can follow nested award ids through WightItem. AllBulitText and BulitText both look up
 * strings with iniLanguagedata and fill '#' marks with bulitText.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

public static class Tools 
{
    /// <summary>
    /// Lists only the .json files directly inside Const.PATH_LevelPath, not its subfolders, in the
    /// order Directory.GetFiles returns them, which need not be sorted.
    /// </summary>
    public static List<FileInfo> GetlevelFiles()
    {
       string[] files=Directory.GetFiles(Const.PATH_LevelPath, "*.json");
        List<FileInfo> tempFiles = new List<FileInfo>();
        for (int i=0;i<files.Length;i++)
        {
            FileInfo info = new FileInfo(files[i]);
            tempFiles.Add(info);
        }
        return tempFiles;
    }

    /// <summary>
    /// Loads the asset at Const.PATH_LevelPath followed by the level number. Each direct child
    /// becomes a CardTile with a 1-based listid in child order and the local position and rotation
    /// of its RectTransform. A child without a RectTransform throws.
    /// </summary>
    public static List<CardTile> FileLevel(int seletlevel)
    {
        int listid = 0;
        List<CardTile> listData = new List<CardTile>();
        string path =Const.PATH_LevelPath+ seletlevel;
        GameObject obj =ResourcesMgr.GetInstance().LoadAsset(path, false);

        foreach (Transform child in obj.transform)
        {
            listid++;

            CardTile temp = new CardTile();
            temp.listid = listid;
            temp.Pos = child.GetComponent<RectTransform>().localPosition;
            temp.Rot= child.GetComponent<RectTransform>().localRotation;
            // The id is the text between the first and second '_' of the child's name, so a child
            // named Card_12 gives 12. A name with no '_' throws.
            temp.id= int.Parse(child.name.Split('_')[1]);
            listData.Add(temp);
        }

            obj.SetActive(false);


        return listData;

    }

    public static void SaveLevel(string fileName)
    {
    }

    /// <summary>
    /// The text is split on '\n' only, so any '\r' stays at the end of each line.
    /// </summary>
    public static string[] GetData(string name)
    {
        string data_address = Const.PATH_Data + name;
        // One load is enough: a missing table stays missing, so it is reported instead of retried.
        TextAsset t = Resources.Load<TextAsset>(data_address);
        if (t == null)
        {
            throw new FileNotFoundException("No table at Resources/" + data_address);
        }
        return t.ToString().Split('\n');
    }
   /// <summary>
   /// JsonUtility writes only the fields it can serialize. The result overwrites the file at
   /// Application.dataPath plus Const.PATH_SavePlayData.
   /// </summary>
   public static void SavePlayData(PlayerData playerData)
    {
        string path = Application.dataPath + Const.PATH_SavePlayData;
        string json = JsonUtility.ToJson(playerData);

        File.WriteAllText(path, json, Encoding.UTF8);
    }
    public static void LoadPlayData()
    {
        TextAsset t = Resources.Load<TextAsset>(Const.PATH_LoadPlayData);
        PlayerData playerData=PlayerData.GetInstanes();
        // FromJson builds a new object, so Game receives the deserialized instance rather than the
        // one GetInstanes returned.
        playerData=JsonUtility.FromJson<PlayerData>(t.text);
        Singleton<Game>.Instance.PlayerData = playerData;
    }

    /// <summary>
    /// Returns 0 to maxnum - 1 in random order by a Fisher-Yates shuffle. Step i swaps slot i with
    /// a slot from i to maxnum - 1, since Random.Range with int arguments excludes its maximum. For
    /// maxnum 3, drawing 2 at step 0 and 1 at step 1 turns [0,1,2] into [2,1,0]. A maxnum of zero
    /// or less gives an empty list.
    /// </summary>
    public static List<int> RandListInt(int maxnum)
    {
        List<int> List=new List<int>();
        for(int i = 0; i < maxnum; i++)
        {
            List.Add(i);
        }
        for(int i = 0; i < maxnum - 1; i++)
        {
            int index = UnityEngine.Random.Range(i, maxnum);

            int temp = List[index];
            List[index] = List[i];
            List[i] = temp;
        }
        return List;
    }

    /// <summary>
    /// For a "Rand" award, each entry rolls on its own: a fresh number from 0 to 9999 is drawn and
    /// the entry is kept when rand is greater. So rand 2500 gives a 25 percent chance, and any
    /// number of items, including none, can come back. A kept entry with item_id 9999 is replaced
    /// by one weighted pick from the award whose id is that entry's num. Any other type returns one
    /// weighted pick from this award. An unknown id throws KeyNotFoundException.
    /// </summary>
    public static List<Award_item> GetAward_item(int id)
    {
        Awarddata awarddata = Singleton<Game>.Instance.StaticData.Data_Award[id];
        List<Award_item> List = new List<Award_item>();
        if (awarddata.type == "Rand")
        {
            foreach(Award_item award_Item in awarddata.List_Award_Item)
            {
                int temp2 = UnityEngine.Random.Range(0, 10000);
                if (award_Item.rand > temp2)
                {
                    Award_item temp3 = new Award_item();
                    if (award_Item.item_id==9999)
                    {
                        temp3 = WightItem(award_Item.num);
                    }
                    else
                    {
                        temp3.item_id = award_Item.item_id;
                        temp3.num = award_Item.num;
                    }
                    
                    List.Add(temp3);
                }


            }
        }
        else
        {
            List.Add(WightItem(id));
        }
        return List;
    }

    /// <summary>
    /// Fills every object under goParent, goParent included, whose name is Text_ followed by a
    /// language id. GetComponentsInChildren returns only active objects here. Each Textdata entry
    /// is "id|arg1|arg2...", and each entry whose id matches is applied in turn to the string. For
    /// Text_7 and the entry "7|5", the first '#' in text 7 becomes 5. A matched object without a
    /// Text component throws.
    /// </summary>
    public static void AllBulitText(GameObject goParent, string[] Textdata = null)
    {
        List<Transform> temp = new List<Transform>();
        temp.AddRange(goParent.GetComponentsInChildren<Transform>());
        foreach (Transform child in temp)
        {
            // An object named just Text is left out, because it has no id after an underscore and
            // Split('_')[1] would throw.
            if (child.name != "Text" && child.name.Split('_')[0] == "Text")
            {
                string str = "";
                int id = int.Parse(child.name.Split('_')[1]);
                str = iniLanguagedata(id);
                if (Textdata != null)
                {
                    for (int i = 0; i < Textdata.Length; i++)
                    {
                        string[] temp2 = Textdata[i].Split('|');
                        if (int.Parse(temp2[0]) == id)
                        {
                            str = bulitText(str, temp2);
                        }
                    }
                }
                child.GetComponent<Text>().text = str;
            }
        }
    }


    /// <summary>
    /// TextArg[0] is never substituted, so the first real argument goes at index 1, matching the
    /// "id|args" entries that AllBulitText splits.
    /// </summary>
    public static string BulitText(int id,string[] TextArg = null)
    {
        string temp = iniLanguagedata(id);
        return bulitText(temp, TextArg);
    }


    /// <summary>
    /// Makes one weighted pick from an award. With a roll r from 0 to 9999, it walks the entries
    /// and returns the first whose rand exceeds what is left of r, subtracting each rand it passes.
    /// With rands 3000 and 7000 and r = 4500, the first entry fails, r becomes 1500, and the second
    /// is chosen. An entry with item_id 9999 repeats the pick in the award named by its num.
    /// </summary>
    static Award_item WightItem(int id)
    {
        Awarddata awarddata1 = Singleton<Game>.Instance.StaticData.Data_Award[id];

        int temp1=UnityEngine.Random.Range(0, 10000);
        for(int i = 0; i < awarddata1.List_Award_Item.Count; i++)
        {
            if (awarddata1.List_Award_Item[i].rand > temp1)
            {
                if (awarddata1.List_Award_Item[i].item_id == 9999)
                {

                    return WightItem(awarddata1.List_Award_Item[i].num);
                }
                else
                {
                    return new Award_item() { item_id= awarddata1.List_Award_Item[i].item_id, num = awarddata1.List_Award_Item[i].num };
                }

            }
            temp1 -= awarddata1.List_Award_Item[i].rand;

        }

        // Reached when no entry wins the roll. It returns the table's own last entry, not a copy,
        // and an empty list throws here.
        return awarddata1.List_Award_Item[awarddata1.List_Award_Item.Count-1];
    }
    /// <summary>
    /// Picks the column of Data_Language[id] for the player's Language. Any value outside the
    /// listed cases falls back to English, and an id missing from the table throws
    /// KeyNotFoundException.
    /// </summary>
    static string iniLanguagedata(int id)
    {
        Enum_Language lan = Singleton<Game>.Instance.PlayerData.Language;
        string str="";
        switch(lan)
        {
            case Enum_Language.cn:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].cn;
                break;
            case Enum_Language.en:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].en;
                break;
            case Enum_Language.tw:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].tw;
                break;
            case Enum_Language.es:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].es;
                break;
            case Enum_Language.de:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].de;
                break;
            case Enum_Language.fr:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].fr;
                break;
            case Enum_Language.pt:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].pt;
                break;
            case Enum_Language.kp:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].kp;
                break;
            case Enum_Language.jp:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].jp;
                break;
            case Enum_Language.ru:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].ru;
                break;
            case Enum_Language.ae:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].ae;
                break;
            case Enum_Language.it:
                str = Singleton<Game>.Instance.StaticData.Data_Language[id].it;
                break;




            default: str = Singleton<Game>.Instance.StaticData.Data_Language[id].en;
                break;
        }


        return str;
    } 
   /// <summary>
   /// Splits data on '#' and puts TextArg[1], TextArg[2] and so on between the pieces in order. For
   /// example, "Win # of #" with {"7","3","5"} gives "Win 3 of 5". TextArg needs at least one more
   /// element than there are '#' marks, or the indexing throws. Extra elements are ignored, and
   /// with null args the '#' marks stay in the text.
   /// </summary>
   static string bulitText(string data, string[] TextArg = null)
    {
        if(TextArg==null)
            return data;

        string temp = "";
        string[] arr = data.Split('#');
        for(int i = 0; i < arr.Length-1; i++)
        {
            temp += arr[i] + TextArg[i+1];
        }
        data = temp + arr[arr.Length-1];
        return data;
    }
}
