/*
 * Holds difficulty and game-progress flags as statics shared across scenes; Reset clears every
 * progress flag but leaves isHard.
 */
using UnityEngine;

public class LevelState
{
    public static bool isHard = false;

    public static bool gameStarted;
    public static bool gameStoped;
    public static bool gameTimeOut;
    public static bool gameWon;
    public static bool pause;

    private LevelState()
    {
        Reset();
    }

    private static LevelState instance;

    public static void Reset()
    {
        gameStarted = false;
        gameStoped = false;
        gameTimeOut = false;
        gameWon = false;
        pause = false;
    }

    /// <summary>
    /// Creates the single instance on first access; its constructor runs Reset, clearing the
    /// progress flags.
    /// </summary>
    public static LevelState Instance{
        get {
            if (instance == null) {
                instance = new LevelState ();
            }
            return instance;
        }
    }
}
