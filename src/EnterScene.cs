/*
 * Handles Unity's sceneLoaded event, which Game subscribes to in Start. For build indexes 1 to 3
 * it opens that scene's UI forms, starts its background music and recomputes Game.UIRectPos from
 * the canvas. Index 4, and any index not listed, does nothing.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class EnterScene : Singleton<EnterScene>
{
    /// <summary>
    /// Case 1 is the scene Game.Start loads first. Case 3 opens three level forms in order and
    /// calls iniuipos after starting the music, not before it as cases 1 and 2 do.
    /// </summary>
    public void OnSceneLoaded(Scene scence, LoadSceneMode mode)
    {

        switch (scence.buildIndex)
        {

            case 1:
                UIManager.GetInstanes().ShowUIForms(Const.UI_UILogon);
                iniuipos();
                Singleton<Game>.Instance.Audio.PlayMusic("back_01");
                break;
            case 2:


                UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity);
                UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_UI);
                iniuipos();
                Singleton<Game>.Instance.Audio.PlayMusic("back_01");
                break;
            case 3:

                UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Map);
                UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel);
                UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Tile);
                Singleton<Game>.Instance.Audio.PlayMusic("back_02");
                iniuipos();
                break;
            case 4:

                break;
        }
    }
    /// <summary>
    /// Divides the Sciript_Mgr node's world x by its local x. For example, world 0.6 over local 540
    /// gives about 0.00111. A local x of 0 gives infinity or NaN instead of an exception. A missing
    /// tagged canvas leads to a null dereference.
    /// </summary>
    private void iniuipos()
    {
        GameObject cavars = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS);
        Transform sciript_mgr = UnityHelps.FindTheChild(cavars.gameObject, Const.SYS_NODE_Sciript);
        float rectpos_x = sciript_mgr.gameObject.GetComponent<RectTransform>().localPosition.x;
        float pos = sciript_mgr.transform.position.x;
        Singleton<Game>.Instance.UIRectPos = pos / rectpos_x;
    }

}
