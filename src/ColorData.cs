/*
 * Serializable description of one visual style: a name, colors for numbers, panel, highlight,
 * zone, menu and UI text, an optional wallpaper sprite and a jungle flag.
 */
using UnityEngine;

[System.Serializable]
public class ColorData
{
    public string styleName;
    public Color defaultNumColor;
    public Color numColor;
    public Color panelColor;
    public Color highLightColor;
    public Color zoneColor;
    public Color menuColor;
    public Color UITextColor;
    public bool hasWallpaper;
    public Sprite wallpaper;
    public bool isJungle;

}
