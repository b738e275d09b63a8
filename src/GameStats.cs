/*
 * Stores the last score and high score as PlayerPrefs ints; GetVal returns 0 for a key never
 * saved.
 */
using UnityEngine;

public class GameStats : MonoBehaviour
{
    public void SetHighScore(int h)
    {
        PlayerPrefs.SetInt("highScore", h);
    }
    public void SetScore(int s)
    {
        PlayerPrefs.SetInt("score", s);
    }
    public int GetVal(string val)
    {
        return PlayerPrefs.GetInt(val, 0);
    }
}
