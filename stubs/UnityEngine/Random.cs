// Stand-in for the Unity engine: Random.Range (int: max excluded; float: max included).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random Rng = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : Rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + Rng.Next(0x1000001) / (float)0x1000000 * (max - min);
        }
    }
}
