using UnityEngine;

namespace WelbeVel.Common
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance = null;

        public static T Instance
        {
            get
            {
                return GetInstance();
            }
        }

        /// <summary>
        /// Set on a duplicate that a reloaded scene brings; it is destroyed at the end of the frame.
        /// </summary>
        public bool WillBeDestroyed
        {
            get;
            private set;
        }

        public static T GetInstance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }

        void Awake()
        {
            if (instance != null && instance != this)
            {
                WillBeDestroyed = true;
                Destroy(gameObject);
                return;
            }
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
