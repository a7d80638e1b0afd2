namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Android;
    using GooglePlayGames.Native;

    /// <summary>
    /// Class to create <see cref="GooglePlayGames.BasicApi.IPlayGamesClient"/>
    /// implementations.
    /// </summary>
    internal class PlayGamesClientFactory
    {
        /// <summary>
        /// Gets the platform play games client based on a play games
        /// configuration.
        /// </summary>
        /// <returns>A dummy client in the editor, the native Android client otherwise.</returns>
        /// <param name="config">Configuration.</param>
        internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
        {
            // Only the editor check picks the client: every non-editor runtime, whatever its
            // platform, gets a NativeClient built from the given config and a new AndroidClient.
            if (UnityEngine.Application.isEditor)
            {
                OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }
            else
            {
                OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
                return new NativeClient(config, new AndroidClient());
            }
        }
    }
}
