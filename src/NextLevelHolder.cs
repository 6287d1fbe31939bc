using UnityEngine;

/// <summary>
/// The scene that the "LoadLevel" scene loads next. Static, so it outlives the scene load.
/// </summary>
public class NextLevelHolder
{
    public static string nextLevelname;
}
