using UnityEngine;

public class GlobalConfig
{
    /// <summary>
    /// Screen pixels per layout pixel inverted: the 1280x720 layout scaled by 1 / factor fits the screen.
    /// </summary>
    public static float GameScaleFactor
    {
        get { return Mathf.Max(1280f / Screen.width, 720f / Screen.height); }
    }
}
