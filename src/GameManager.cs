/*
 * Publishes itself as the static Instance on Awake and activates Play Games as the social
 * platform.
 */
using GooglePlayGames;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public string leaderboardID;
    public string GameStatus;

    void Awake()
    {
        Instance = this;
        // MainMenu casts Social.Active to PlayGamesPlatform.
        PlayGamesPlatform.Activate();
    }
}
