using UnityEngine;

public class Main : MonoBehaviour
{
    static Main instance = null;
    UserData userData = new UserData();

    public static Main Sington()
    {
        if (instance == null)
        {
            instance = new GameObject("Main").AddComponent<Main>();
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }

    public UserData GetUserData()
    {
        return userData;
    }
}

public class UserData
{
    public int money;

    public override string ToString()
    {
        return "money: " + money;
    }
}
