// Stand-in for Google Play Games' sign-in and leaderboards: it logs the board asked for.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static void Activate()
        {
            Social.Active = new PlayGamesPlatform();
        }

        public void ShowLeaderboardUI(string id) => Debug.Log("PlayGames: leaderboard " + id + " shown");
    }
}
