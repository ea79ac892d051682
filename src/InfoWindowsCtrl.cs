using UnityEngine;
using UnityEngine.UI;

public class InfoWindowsCtrl
{
    public static void AddInfo(GameObject parent, string info, string title, bool closable, string buttonText)
    {
        GameObject window = new GameObject("InfoWindow");
        window.transform.parent = parent.transform;
        window.AddComponent<Text>().text = info;
    }
}
