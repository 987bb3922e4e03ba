/// <summary>
/// Game languages, stored in PlayerData as their number; the order matches the language table's
/// columns after the id.
/// </summary>
public enum Enum_Language
{
    cn, en, tw, es, de, fr, pt, kp, jp, ru, ae, it
}

/// <summary>
/// Where a card view stands: on the table, in the hand, or on the open (lost) pile.
/// </summary>
public enum Enum_CardShowType
{
    Area,
    Hand,
    Lost
}
