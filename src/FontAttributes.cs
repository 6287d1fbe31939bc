using UnityEngine;

/// <summary>
/// Font and button sizes worked out by the main menu from the screen height, read by the stage
/// overlay.
/// </summary>
public class FontAttributes
{
    public static int fontSize;
    public static int bFontSize;
    public static float sqareBUttonWidth;
}
