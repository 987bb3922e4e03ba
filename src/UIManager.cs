/*
 * Forms are opened and closed by name. ShowUIForms gets the form from LoadFormsToAllUIFormsCatch,
 * which returns the cached instance or instantiates the prefab at the configured path, then
 * records and displays it by its show mode. CloseUIForms undoes that record for a form that is
 * already loaded. State is split across four collections: the name-to-path table filled once in
 * Awake, the cache of loaded forms, the dictionary of visible Normal and HideOther forms, and the
 * stack of ReverseChange popups.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理器: loads the canvas and the forms named in Const.PATH_FORM, puts each form under the
/// canvas node of its UIFormType and shows or closes it by its UIFormShowMode. It is not kept
/// across scene loads, so every scene gets a new manager and a new canvas.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// After a scene load destroys the canvas this manager sits under, Unity's == reports the
    /// destroyed object as null, so the next GetInstanes builds a fresh manager.
    /// </summary>
    private static UIManager _Instance = null;
    //窗体名称 -> 预设路径
    private Dictionary<string, string> _DicFormsPaths;
    //已加载的窗体
    private Dictionary<string, BaseUIForm> _DicALLUIForms;
    //当前显示的窗体 (Normal and HideOther)
    private Dictionary<string, BaseUIForm> _DicCurrentShowUIForms;
    //反向切换的窗体栈
    private Stack<BaseUIForm> _StaCurrentUIForms;
    private Transform _TraCanvasTransfrom;
    private Transform _TraNormal;
    private Transform _TraFixed;
    private Transform _TraPopUp;

    /// <summary>
    /// AddComponent runs Awake at once on the new active object, so the returned manager already
    /// has its canvas, nodes and path table.
    /// </summary>
    public static UIManager GetInstanes()
    {
        if (_Instance == null)
        {
            _Instance = new GameObject("_UIManager").AddComponent<UIManager>();
        }
        return _Instance;
    }

    void Awake()
    {
        _DicFormsPaths = new Dictionary<string, string>();
        _DicALLUIForms = new Dictionary<string, BaseUIForm>();
        _DicCurrentShowUIForms = new Dictionary<string, BaseUIForm>();
        _StaCurrentUIForms = new Stack<BaseUIForm>();

        ResourcesMgr.GetInstance().LoadAsset(Const.PATH_CANVAS, false);
        // The loaded canvas prefab must carry the SYS_TAG_CANVAS tag; if no object has it,
        // FindGameObjectWithTag returns null and reading transform throws.
        _TraCanvasTransfrom = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS).transform;
        _TraNormal = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_Normal);
        _TraFixed = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_Fixed);
        _TraPopUp = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_PopUP);
        UnityHelps.AddChildToParent(UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_Sciript), gameObject.transform);
        InitUIFormsPathData();
    }

    /// <summary>
    /// Reads the form paths; a config that cannot be read throws JsonAnalysisException.
    /// </summary>
    private void InitUIFormsPathData()
    {
        // Resources.Load gives null for a missing asset; reading text then throws inside the try,
        // so a missing config also ends as JsonAnalysisException.
        TextAsset configInfo = Resources.Load<TextAsset>(Const.PATH_FORM);
        KeyValuesInfo keyValuesInfo = null;
        try
        {
            keyValuesInfo = JsonUtility.FromJson<KeyValuesInfo>(configInfo.text);
        }
        catch
        {
            throw new JsonAnalysisException(GetType() + "/InitUIFormsPathData()/Json Analysis Exception ! Parameter jsonPath=" + Const.PATH_FORM);
        }
        foreach (KeyValuesNode nodeInfo in keyValuesInfo.ConfigInfo)
        {
            // Dictionary.Add throws on a repeated key, so each form name may appear only once in
            // the config.
            _DicFormsPaths.Add(nodeInfo.Key, nodeInfo.Value);
        }
    }

    /// <summary>
    /// 显示(打开)UI窗体
    /// </summary>
    public void ShowUIForms(string uiFormName)
    {
        // A name with no configured path gives null (the loader logs it), and the call does
        // nothing.
        BaseUIForm baseUIForm = LoadFormsToAllUIFormsCatch(uiFormName);
        if (baseUIForm == null)
        {
            return;
        }
        // Each branch first checks its own record, so showing a form that is already shown in that
        // mode does not call Display a second time.
        switch (baseUIForm.CurrentUIType.UIForms_ShowMode)
        {
            case UIFormShowMode.Normal:
                if (!_DicCurrentShowUIForms.ContainsKey(uiFormName))
                {
                    _DicCurrentShowUIForms.Add(uiFormName, baseUIForm);
                    baseUIForm.Display();
                }
                break;
            case UIFormShowMode.ReverseChange:
                if (!_StaCurrentUIForms.Contains(baseUIForm))
                {
                    // Example: showing popups A then B leaves B on top of A on the stack; showing
                    // C freezes B and pushes C, and closing C later pops it and redisplays B.
                    if (_StaCurrentUIForms.Count > 0)
                    {
                        _StaCurrentUIForms.Peek().Freeze();
                    }
                    _StaCurrentUIForms.Push(baseUIForm);
                    baseUIForm.Display();
                }
                break;
            case UIFormShowMode.HideOther:
                if (!_DicCurrentShowUIForms.ContainsKey(uiFormName))
                {
                    // Hidden forms stay in the dictionary and on the stack, which is what lets
                    // CloseUIForms redisplay them when this form closes.
                    foreach (BaseUIForm form in _DicCurrentShowUIForms.Values)
                    {
                        form.Hiding();
                    }
                    foreach (BaseUIForm form in _StaCurrentUIForms)
                    {
                        form.Hiding();
                    }
                    _DicCurrentShowUIForms.Add(uiFormName, baseUIForm);
                    baseUIForm.Display();
                }
                break;
        }
    }

    /// <summary>
    /// 关闭UI窗体; a stacked form closes only from the top of the stack, and the form below it
    /// comes back.
    /// </summary>
    public void CloseUIForms(string uiFormName)
    {
        BaseUIForm baseUIForm;
        // Only forms loaded in this scene can be closed; any other name returns with no effect.
        if (!_DicALLUIForms.TryGetValue(uiFormName, out baseUIForm))
        {
            return;
        }
        switch (baseUIForm.CurrentUIType.UIForms_ShowMode)
        {
            case UIFormShowMode.Normal:
                if (_DicCurrentShowUIForms.Remove(uiFormName))
                {
                    baseUIForm.Hiding();
                }
                break;
            case UIFormShowMode.ReverseChange:
                // Example: with C on top of B on top of A, closing B changes nothing and B stays
                // on the stack; closing C pops and hides it and redisplays B.
                if (_StaCurrentUIForms.Count > 0 && _StaCurrentUIForms.Peek() == baseUIForm)
                {
                    _StaCurrentUIForms.Pop().Hiding();
                    if (_StaCurrentUIForms.Count > 0)
                    {
                        _StaCurrentUIForms.Peek().Redisplay();
                    }
                }
                break;
            case UIFormShowMode.HideOther:
                if (_DicCurrentShowUIForms.Remove(uiFormName))
                {
                    baseUIForm.Hiding();
                    foreach (BaseUIForm form in _DicCurrentShowUIForms.Values)
                    {
                        form.Redisplay();
                    }
                    foreach (BaseUIForm form in _StaCurrentUIForms)
                    {
                        form.Redisplay();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Loads a form the first time it is asked for in this scene and keeps it, hidden, under its
    /// canvas node.
    /// </summary>
    private BaseUIForm LoadFormsToAllUIFormsCatch(string uiFormName)
    {
        BaseUIForm baseUIForm;
        if (_DicALLUIForms.TryGetValue(uiFormName, out baseUIForm))
        {
            return baseUIForm;
        }
        string strUIFormPaths;
        if (!_DicFormsPaths.TryGetValue(uiFormName, out strUIFormPaths))
        {
            Debug.LogError(GetType() + "/LoadFormsToAllUIFormsCatch()/未配置窗体 " + uiFormName);
            return null;
        }
        GameObject goCloneUIPrefabs = ResourcesMgr.GetInstance().LoadAsset(strUIFormPaths, false);
        // The prefab root must carry a BaseUIForm; its UIFormType picks the canvas node below, and
        // any other type skips the reparenting.
        baseUIForm = goCloneUIPrefabs.GetComponent<BaseUIForm>();
        switch (baseUIForm.CurrentUIType.UIForms_Type)
        {
            case UIFormType.Normal:
                // Passing false keeps the prefab's local position, rotation and scale, so the form
                // is laid out relative to its node rather than keeping its world placement.
                goCloneUIPrefabs.transform.SetParent(_TraNormal, false);
                break;
            case UIFormType.Fixed:
                goCloneUIPrefabs.transform.SetParent(_TraFixed, false);
                break;
            case UIFormType.PopUp:
                goCloneUIPrefabs.transform.SetParent(_TraPopUp, false);
                break;
        }
        // A new form is cached inactive until ShowUIForms applies its show mode.
        goCloneUIPrefabs.SetActive(false);
        _DicALLUIForms.Add(uiFormName, baseUIForm);
        return baseUIForm;
    }
}
