using UnityEngine;

public class TimeManager
{
    // The game's time scale.
    public static float scale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }
}
