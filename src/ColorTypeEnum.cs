/// <summary>
/// Seven named color categories, from DefaultNumColor through UITextColor.
/// </summary>
public enum ColorTypeEnum
{
    DefaultNumColor,
    NumColor,
    PanelColor,
    HighLightColor,
    ZoneColor,
    MenuColor,
    UITextColor
}
