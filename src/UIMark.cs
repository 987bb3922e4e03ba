/*
 * Manages a modal mask behind the UI form currently shown on the tagged canvas, and raises the UI
 * camera depth while a form is open. SetMask and ClosedMask both rely on the canvas, mask node and
 * camera found in Awake, so those objects must exist when the singleton is first created. UIType
 * holds the per-form settings, including the transparency type that SetMask reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMark :MonoBehaviour
{
    //单例模式
    private static UIMark _Instance;
    /// <summary>
    /// 画布
    /// </summary>
    private GameObject _GoCanvasRoot;

    /// <summary>
    /// 顶层面板
    /// </summary>
    private GameObject _GoTopPanel;
    /// <summary>
    /// 面版
    /// </summary>
    private GameObject _GoMaskPanel;

    /// <summary>
    /// UI摄像机
    /// </summary>
    private Camera _UICamera;
    private float _UICameralDepth;

    public static UIMark GetInstance()
    {
        if (null == _Instance)
        {
            _Instance = new GameObject("UIMark").AddComponent<UIMark>();
        }
        return _Instance;
    }

    /// <summary>
    /// The mask node is searched anywhere below the canvas and must exist, since .gameObject is
    /// read from the result. The top panel is the canvas root itself. The original camera depth is
    /// stored here so ClosedMask can restore it.
    /// </summary>
    void Awake()
    {
        _GoCanvasRoot = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS);
        _GoTopPanel = _GoCanvasRoot;
        _GoMaskPanel = UnityHelps.FindTheChild(_GoCanvasRoot, Const.SYS_NODE_MarkUI).gameObject;
        _UICamera = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CameraUI).GetComponent<Camera>();
        if (_UICamera != null)
        {
            _UICameralDepth = _UICamera.depth;
        }
    }
    /// <summary>
    /// 将Panel 设置到最后一个节点
    /// </summary>
    /// <param name="goDisplayUIForms">打开的窗体</param>
    /// <param name="LucenyType">窗体的透明度类型</param>
    public void SetMask(GameObject goDisplayUIForms, UIFormLucenyType LucenyType)
    {
        // Lucecy keeps the mask active but fully transparent, HalfLucecy tints it black at 0.8
        // alpha, and both penetrate types hide it.
        _GoTopPanel.transform.SetAsLastSibling();
        switch (LucenyType)
        {
            case UIFormLucenyType.Lucecy:
                _GoMaskPanel.SetActive(true);
                Color newColor1 = new Color(0, 0, 0, 0);
                _GoMaskPanel.GetComponent<Image>().color = newColor1;
                break;
            case UIFormLucenyType.HalfLucecy:
                _GoMaskPanel.SetActive(true);
                Color newColor = new Color(0, 0, 0, 0.8f);
                _GoMaskPanel.GetComponent<Image>().color = newColor;
                break;
            case UIFormLucenyType.Pentrate:
                //首先要判断是否属于透明（完全可以穿透的模式)
                if (_GoMaskPanel.activeInHierarchy)
                {
                    _GoMaskPanel.SetActive(false);
                }
                break;
            case UIFormLucenyType.HalfPentrate:
                //首先要判断是否属于透明（完全可以穿透的模式)
                if (_GoMaskPanel.activeInHierarchy)
                {
                    _GoMaskPanel.SetActive(false);
                }
                break;
            default:
                break;
        }
        // Moving the mask last and then the form last leaves the form drawn above the mask, with
        // the mask above every other child.
        _GoMaskPanel.transform.SetAsLastSibling();
        goDisplayUIForms.transform.SetAsLastSibling();
        //将UICamera的深度在原有的基础上+100;
        if (null != _UICamera)
        {
            // The increase stacks: two SetMask calls without a ClosedMask leave the depth at the
            // original value plus 200.
            _UICamera.depth = _UICamera.depth + 100;
        }
    }

    /// <summary>
    /// 关闭遮罩
    /// </summary>
    public void ClosedMask()
    {
        //将Panel设置到第一个兄弟节点上
        _GoTopPanel.transform.SetAsFirstSibling();
        if (_GoMaskPanel.activeInHierarchy)
        {
            _GoMaskPanel.SetActive(false);
        }
        //将UICamera的深度还原成最原始记录的
        if (null != _UICamera)
        {
            // Restores the value recorded in Awake, not the depth from before the last SetMask.
            _UICamera.depth = _UICameralDepth;
        }
    }
}

/// <summary>
/// UI窗体的最初的状态
/// </summary>
public class UIType
{
    /// <summary>
    /// 是否开启清空"栈集合"中的集合
    /// </summary>
    public bool IsClearStack;
    /// <summary>
    /// UI窗体的类型
    /// </summary>
    public UIFormType UIForms_Type;

    /// <summary>
    /// UI窗体的显示类型
    /// </summary>
    public UIFormShowMode UIForms_ShowMode;

    /// <summary>
    /// UI窗体的透明度
    /// </summary>
    public UIFormLucenyType UIForm_LucencyType;
}
