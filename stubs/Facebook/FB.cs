// Stand-in for the Facebook SDK for Unity: Init succeeds at once; a log-in signs in the user id of the
// setting FB_USER_ID (default 1000000000000001) with no real check and calls back at once.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    class LoginResult : ILoginResult
    {
        public string Error { get { return null; } }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string userId = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000000000000001";
            AccessToken.CurrentAccessToken = new AccessToken { UserId = userId };
            callback?.Invoke(new LoginResult());
        }
    }
}
