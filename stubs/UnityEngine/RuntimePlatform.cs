// Stand-in for the Unity engine: UnityEngine.RuntimePlatform (the values the scripts and host name).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }
}
