using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI窗体的父类: every form script derives from it. UIManager calls Display, Hiding, Redisplay
/// and Freeze; popups put the UIMark mask under themselves by their luceny type.
/// </summary>
public class BaseUIForm : MonoBehaviour
{
    private UIType _CurrentUIType = new UIType();

    public UIType CurrentUIType
    {
        get { return _CurrentUIType; }
        set { _CurrentUIType = value; }
    }

    #region 窗体的四种状态

    public virtual void Display()
    {
        gameObject.SetActive(true);
        if (_CurrentUIType.UIForms_Type == UIFormType.PopUp)
        {
            UIMark.GetInstance().SetMask(gameObject, _CurrentUIType.UIForm_LucencyType);
        }
    }

    public virtual void Hiding()
    {
        gameObject.SetActive(false);
        if (_CurrentUIType.UIForms_Type == UIFormType.PopUp)
        {
            UIMark.GetInstance().ClosedMask();
        }
    }

    public virtual void Redisplay()
    {
        Display();
    }

    /// <summary>
    /// A frozen form stays on screen under the form stacked over it.
    /// </summary>
    public virtual void Freeze()
    {
        gameObject.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Adds handler to the Button of the child named buttonName, found anywhere below the form.
    /// </summary>
    protected void RigisterButtonObjectEvent(string buttonName, Action<GameObject> delHandle)
    {
        Transform traButton = UnityHelps.FindTheChild(gameObject, buttonName);
        if (traButton == null)
        {
            Debug.LogError(GetType() + "/RigisterButtonObjectEvent()/找不到按钮 " + buttonName);
            return;
        }
        GameObject goButton = traButton.gameObject;
        goButton.GetComponent<Button>().onClick.AddListener(() => delHandle(goButton));
    }

    /// <summary>
    /// Registers every Button below the form named "&lt;prefix&gt;_&lt;any&gt;", such as Level_12.
    /// </summary>
    protected void RigisterAllButton(string prefix, Action<GameObject> delHandle)
    {
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            if (button.name.Split('_')[0] == prefix)
            {
                GameObject goButton = button.gameObject;
                button.onClick.AddListener(() => delHandle(goButton));
            }
        }
    }
}
