/*
 * Inspector state for FreeEffectMain: menu sizes, a button rect, info text and seven effect
 * objects, which Scenes sets by field name through reflection.
 */
using UnityEngine;

public partial class FreeEffectMain
{
    public int mainMenuWidth;
    public int mainMenuHeight;
    public Rect buttonRect;
    public string infoText;

    public GameObject Type01;
    public GameObject Type02;
    public GameObject Type03;
    public GameObject Type04;
    public GameObject Type05;
    public GameObject Type06;
    public GameObject Type07;
}
