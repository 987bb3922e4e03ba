/*
 * Holds the compile-time constants the rest of the game reads: screen offsets and card sizes in UI
 * units, box award ids with their chances, UI form names, Unity tag and node names, and Resources
 * and art folder paths. Every member is a const, so its value is compiled into each caller and a
 * change needs every using assembly rebuilt.
 */
using UnityEngine;
public class Const
{

    /// <summary>
    /// The hand position pair and the last-hand position pair share y = -350 and mirror each other
    /// across x = 0 (-70 and 70).
    /// </summary>
    public const int int_Handpos_x = -70;
    public const int int_Handpos_y = -350;
    public const int int_HandWight = 40;
    public const int int_CardWight = 120;
    public const int int_CardHight = 180;
    public const int int_SunLockArea = 250;

    public const int int_LastHandpos_x = 70;
    public const int int_LastHandpos_y = -350;
    public const int int_LightPower_x = -350;
    public const int int_HandScore = 200;

    public const int int_LightPowerMax = 7;

    /// <summary>
    /// The three box award ids run in sequence, 90000, 90001 and 90002, for S, M and L.
    /// </summary>
    public const int int_BoxAward_S = 90000;
    public const int int_BoxAward_M = 90001;
    public const int int_BoxAward_L = 90002;


    /// <summary>
    /// The three box chances add up to exactly 1.0 (0.4 + 0.5 + 0.1).
    /// </summary>
    public const float float_BoxRand_S = 0.4f;
    public const float float_BoxRand_M = 0.5f;
    public const float float_BoxRand_L = 0.1f;

    /// <summary>
    /// These strings are the names passed to UIManager.ShowUIForms, as EnterScene does for the
    /// logon, main city and level forms, so each must match a form name the UI manager can open.
    /// </summary>
    public const string UI_UILogon = "UILogon";
    public const string UI_UIMainCity = "UIMainCity";
    public const string UI_UIMainCity_UI = "UIMainCity_UI";
    public const string UI_UIMainCity_Selet = "UIMainCity_Selet";
    public const string UI_UIMainCity_Award = "UIMainCity_Award";
    public const string UI_UIMainCity_Achieve = "UIMainCity_Achieve";
    public const string UI_UISetting = "UISetting";
    public const string UI_UIShop = "UIShop";
    public const string UI_UIShopTime = "UIShopTime";


    public const string UI_UILevel = "UILevel";
    public const string UI_UILevel_Map = "UILevel_Map";
    public const string UI_UILevel_Buy = "UILevel_Buy";
    public const string UI_UILevel_End = "UILevel_End";
    public const string UI_UILevel_Lose = "UILevel_Lose";
    public const string UI_UILevel_Item = "UILevel_Item";
    public const string UI_UILevel_Item_Buy = "UILevel_Item_Buy";
    public const string UI_UILevel_Undo_Buy = "UILevel_Undo_Buy";
    public const string UI_UILevel_Box_Award = "UILevel_Box_Award";

    public const string UI_UILevel_Tile = "UILevel_Tile";
    /// <summary>
    /// SYS_TAG_CANVAS must match a tag set on the canvas object, because EnterScene finds the
    /// canvas with FindGameObjectWithTag.
    /// </summary>
    public const string SYS_TAG_CANVAS = "TagCanvas";
    public const string SYS_TAG_CameraUI = "TagUICamera";
    public const string PATH_CANVAS = "Canvas";
    public const string PATH_Card = "Card";

    /// <summary>
    /// The load path is relative and has no extension, while the save path starts with a slash and
    /// ends in .json, so the two cannot be swapped.
    /// </summary>
    public const string PATH_FORM = "Config/UIForm/UIFormsConfigInfo";
    public const string PATH_LoadPlayData = "Config/Player/PlayData";
    public const string PATH_SavePlayData = "/Resources/Config/Player/PlayData.json";
    public const string PATH_Data = "Config/Data/";
    public const string PATH_LevelPath = "LevelPrefab/Card_";





    public const string SYS_NODE_Normal = "Normal";
    public const string SYS_NODE_Fixed = "Fixed";
    public const string SYS_NODE_PopUP = "PopUP";
    /// <summary>
    /// EnterScene looks up this child of the canvas by name to work out the ratio between world and
    /// canvas units.
    /// </summary>
    public const string SYS_NODE_Sciript = "Sciript_Mgr";
    public const string SYS_NODE_MarkUI = "UIMark";


    public const string SYS_NODE_Level = "Level";
    public const string SYS_NODE_Effect = "Effect";



    /// <summary>
    /// Card_right is a complete path ending in 30, while Card_left ends in a slash and needs a name
    /// appended before use.
    /// </summary>
    public const string Card_right = "Atlas/Card/30";
    public const string Card_left = "Atlas/Card/";

    public const string LEVEL_BG = "Art/Map/";
    public const string Effects_AE = "Art/AE/";

    public const int TipLevelNum = 9000;
}
