namespace WelbeVel.Rateme
{
    [System.Serializable]
    public class RatemeTimeTable
    {
        public string Name;
        public int ShowAfterCount;
        public int Count;
    }
}
