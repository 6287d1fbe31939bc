/*
 * Each frame, scrolls the renderer's main texture diagonally, at speeds set in the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public partial class ScrollUV : MonoBehaviour
{
    public ScrollUV()
    {
        scrollSpeed_X = 0.5f;
        scrollSpeed_Y = 0.5f;
    }

    public void Update()
    {
        // Offset is total elapsed time times speed, so 4 seconds at 0.5 gives 2.
        float offset_X = Time.time * scrollSpeed_X;
        float offset_Y = Time.time * scrollSpeed_Y;
        this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset_X, offset_Y);
    }

    public void Main()
    {
    }
}
