using UnityEngine;

namespace WelbeVel.Common
{
    public class MoreGamesManager : Singleton<MoreGamesManager>
    {
        public string publisher;

        public void Show()
        {
            Application.OpenURL("market://search?q=pub:" + publisher);
        }

        public void GoToPublisherPage()
        {
            Application.OpenURL("market://dev?id=" + publisher);
        }
    }
}
