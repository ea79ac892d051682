/*
 * Opens a fixed web page through Unity's Application.OpenURL when a pointer press on this object's
 * UI element is released.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;

public class TwitterButton : MonoBehaviour, IPointerUpHandler {

    public void OnPointerUp(PointerEventData eventData)
    {
        Application.OpenURL("https://twitter.com/example_dev");
    }
}
