/*
 * Draws a horizontally centered menu box with seven labelled buttons on every GUI pass; clicking a
 * button spawns a copy of the matching Type01–Type07 field at the world origin with no rotation.
 * The constructor sets the box size, button size and prompt text that OnGUI reads, while Start,
 * Update and Main do nothing.
 */
using UnityEngine;
using System;

[Serializable]
public partial class FreeEffectMain : MonoBehaviour
{
    public FreeEffectMain()
    {
        mainMenuWidth = 720;
        mainMenuHeight = 80;
        // Only the width and height of this rect are used; its position is ignored.
        buttonRect = new Rect(0f, 0f, 80f, 30f);
        infoText = "Select EffectName Button";
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void OnGUI()
    {
        // Integer division centers the group: on a 1920-pixel-wide screen, x = 960 - 360 = 600,
        // placed 20 pixels from the top.
        GUI.BeginGroup(new Rect(Screen.width / 2 - mainMenuWidth / 2, 20, mainMenuWidth, mainMenuHeight));
        GUI.Box(new Rect(0, 0, mainMenuWidth, mainMenuHeight), infoText);
        // Buttons sit 100 pixels apart from x = 20, so the last spans 620–700 inside the 720-wide
        // group.
        if (GUI.Button(new Rect(20, 30, buttonRect.width, buttonRect.height), "Type01"))
            Instantiate(Type01, new Vector3(0, 0, 0), Quaternion.identity);

        if (GUI.Button(new Rect(120, 30, buttonRect.width, buttonRect.height), "Type02"))
            Instantiate(Type02, new Vector3(0, 0, 0), Quaternion.identity);

        if (GUI.Button(new Rect(220, 30, buttonRect.width, buttonRect.height), "Type03"))
            Instantiate(Type03, new Vector3(0, 0, 0), Quaternion.identity);

        if (GUI.Button(new Rect(320, 30, buttonRect.width, buttonRect.height), "Type04"))
            Instantiate(Type04, new Vector3(0, 0, 0), Quaternion.identity);

        if (GUI.Button(new Rect(420, 30, buttonRect.width, buttonRect.height), "Type05"))
            Instantiate(Type05, new Vector3(0, 0, 0), Quaternion.identity);

        if (GUI.Button(new Rect(520, 30, buttonRect.width, buttonRect.height), "Type06"))
            Instantiate(Type06, new Vector3(0, 0, 0), Quaternion.identity);

        if (GUI.Button(new Rect(620, 30, buttonRect.width, buttonRect.height), "Type07"))
            Instantiate(Type07, new Vector3(0, 0, 0), Quaternion.identity);

        GUI.EndGroup();
    }

    public void Main()
    {
    }
}
