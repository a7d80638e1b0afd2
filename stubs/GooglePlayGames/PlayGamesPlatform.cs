// Stand-in for the rest of the Play Games plugin (compiled with the plugin's own
// src/GooglePlayGames files): the platform that becomes Social.Active and signs in through the
// client PlayGamesClientFactory picks. The sign-in service is not rebuilt: both clients refuse.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

        public ILocalUser localUser { get; }

        PlayGamesPlatform()
        {
            localUser = new PlayGamesLocalUser(this);
        }

        /// <summary>Makes a new platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            PlayGamesPlatform platform = new PlayGamesPlatform();
            UnityEngine.Social.Active = platform;
            return platform;
        }

        class PlayGamesLocalUser : ILocalUser
        {
            readonly PlayGamesPlatform platform;

            public PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

            public void Authenticate(Action<bool> callback) =>
                PlayGamesClientFactory.GetPlatformPlayGamesClient(platform.config).Authenticate(callback);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
    }

    public class PlayGamesClientConfiguration
    {
    }

    /// <summary>The editor's client: no account, so sign-in fails.</summary>
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback) => callback(false);
    }
}

namespace GooglePlayGames.Android
{
    /// <summary>The Android side of the native client; there is no device here.</summary>
    public class AndroidClient
    {
    }
}

namespace GooglePlayGames.Native
{
    using GooglePlayGames.Android;
    using GooglePlayGames.BasicApi;

    /// <summary>The device's client: a phone with no account, so sign-in fails.</summary>
    public class NativeClient : IPlayGamesClient
    {
        public NativeClient(PlayGamesClientConfiguration config, AndroidClient client) { }

        public void Authenticate(Action<bool> callback) => callback(false);
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string msg) => UnityEngine.Debug.Log(msg);
    }
}
