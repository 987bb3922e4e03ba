/*
 * Level-start popup. On each enable it passes the selected level to Tools.AllBulitText as the word
 * "110041|N" and shows in num the count returned by FileLevel. The start button clears NewLevel
 * and loads scene 3; close hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class UIMainCity_Selet : BaseUIForm
{
    public Text tile, num;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        RigisterButtonObjectEvent("btn_Start", (p) =>
        {
            Singleton<Game>.Instance.NewLevel = false;
            Singleton<Game>.Instance.LoadScene(3);
        });
        RigisterButtonObjectEvent("btn_Closed", (p) =>
        {
            UIManager.GetInstanes().CloseUIForms(Const.UI_UIMainCity_Selet);
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
    }


    private void OnEnable()
    {
        string[] words = { "110041|"+Singleton<Game>.Instance.SeletLevel.ToString()};
        Tools.AllBulitText(gameObject,words);
        num.text = FileLevel(Singleton<Game>.Instance.SeletLevel);
    }

    /// <summary>
    /// Loads the level's map prefab from Const.PATH_LevelPath plus the number and counts its direct
    /// children, except those whose id after the underscore is 350, 351, 800 or 801. It then
    /// deactivates and destroys the instance. For example, children "a_12", "a_350" and "a_7" give
    /// "2". Every child name needs an underscore followed by an integer.
    /// </summary>
    static string FileLevel(int seletlevel)
    {
        int num = 0;
        string levelname = Const.PATH_LevelPath + seletlevel;
        GameObject map = ResourcesMgr.GetInstance().LoadAsset(levelname);
        foreach (Transform item in map.transform)
        {
            int rnameid = int.Parse(item.name.Split('_')[1]);
            if(rnameid!=350&&rnameid!=351&&rnameid!=800&&rnameid!=801)
            {
                num++;
            }
        }
        map.SetActive(false);
        Destroy(map);
        return num.ToString();
    }
}
