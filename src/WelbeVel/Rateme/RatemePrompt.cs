using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Rateme
{
    // The prompt that RatemeHandler.Prefab holds: the product name and the buttons the handler allows.
    public class RatemePrompt : MonoBehaviour
    {
        void Start()
        {
            RatemeHandler handler = RatemeHandler.Instance;
            GetComponent<Text>().text = "Rate " + handler.ProductName + "?"
                + (handler.ShowRateButton ? " [Rate]" : "")
                + (handler.ShowNeverButton ? " [Never]" : "")
                + (handler.ShowMaybeButton ? " [Later]" : "");
        }

        public void Rate()
        {
            RatemeHandler.Instance.ShowGamePage();
            Destroy(gameObject);
        }

        public void Never()
        {
            RatemeHandler.Instance.DisableRateme();
            Destroy(gameObject);
        }

        public void Later()
        {
            RatemeHandler.Instance.SetNextDisplay();
            Destroy(gameObject);
        }
    }
}
