using UnityEngine;

public class LevelManager : MonoBehaviour
{
    // The enemies left to kill.
    public int Objectives;

    public void OnLevelCheck()
    {
        if (Objectives <= 0)
        {
            GameManager.Instance.GameStatus = "Win";
        }
    }
}
