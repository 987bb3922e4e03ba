/// <summary>
/// UI窗体(位置)类型: the canvas node a form is put under.
/// </summary>
public enum UIFormType
{
    Normal,
    Fixed,
    PopUp
}

/// <summary>
/// UI窗体的显示类型
/// </summary>
public enum UIFormShowMode
{
    //普通: shown beside the others
    Normal,
    //反向切换: stacked, the form below is frozen until this one closes
    ReverseChange,
    //隐藏其他: hides all others until this one closes
    HideOther
}

/// <summary>
/// UI窗体透明度类型, read by UIMark.SetMask.
/// </summary>
public enum UIFormLucenyType
{
    Lucecy,
    HalfLucecy,
    Pentrate,
    HalfPentrate
}
