// Stand-in for Google Play Games' platform (GooglePlayGames.PlayGamesPlatform) and its client
// configuration (GooglePlayGames.BasicApi), as src/CloudManager.cs calls them. Sign-in always
// succeeds at once. Saved games, once enabled in the configuration, are files on this machine
// (see SavedGameClient.cs).
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal readonly bool savedGamesEnabled;

        private PlayGamesClientConfiguration(bool savedGamesEnabled)
        {
            this.savedGamesEnabled = savedGamesEnabled;
        }

        public class Builder
        {
            private bool savedGamesEnabled;

            public Builder EnableSavedGames()
            {
                savedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(savedGamesEnabled);
            }
        }
    }

    // Where an open may read a slot from. Slots here have one copy, the file, whatever is asked.
    public enum DataSource
    {
        ReadCacheOrNetwork,
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesClientConfiguration configuration;
        private readonly SavedGameClient savedGames = new SavedGameClient();

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
        }

        // Kept only as a setting: this stand-in writes no debug lines of its own.
        public static bool DebugLogEnabled { get; set; }

        // The one platform, made by InitializeInstance.
        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        // Makes the platform with this configuration, or gives the existing one this configuration.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform(configuration);
            }
            else
            {
                instance.configuration = configuration;
            }
        }

        // Makes the platform the one that UnityEngine.Social.Active holds.
        public static void Activate()
        {
            UnityEngine.Social.Active = Instance;
        }

        // Sign-in succeeds, and the callback hears so at once.
        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }

        // Saved games must have been enabled in the configuration (EnableSavedGames).
        public ISavedGameClient SavedGame
        {
            get
            {
                if (!configuration.savedGamesEnabled)
                {
                    throw new InvalidOperationException("Saved games are not enabled in the PlayGamesClientConfiguration");
                }
                return savedGames;
            }
        }
    }
}
