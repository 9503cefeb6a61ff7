// Stand-in for the Play Games plugin (GooglePlayGames), a sign-in service that is not rebuilt. It signs in the
// account named by the environment variable PLAY_GAMES_ACCOUNT and refuses when that is unset or empty.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get; internal set; } = "";
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        // Makes the platform Social's active one.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance ??= new PlayGamesPlatform();
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            string account = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");
            user.authenticated = !string.IsNullOrEmpty(account);
            user.userName = user.authenticated ? account : "";
            if (DebugLogEnabled) Debug.Log("Play Games: " + (user.authenticated ? "signed in " + account : "sign-in refused"));
            callback(user.authenticated);
        }

        public void SignOut()
        {
            user.authenticated = false;
            user.userName = "";
        }

        public void ShowAchievementsUI() => Debug.Log("Play Games: achievements view opened");
    }
}
