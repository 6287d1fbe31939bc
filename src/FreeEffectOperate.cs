/*
 * Declares the Unity callbacks Start, Update, Awake and Main, each with an empty body.
 */
using UnityEngine;
using System;

[Serializable]
public class FreeEffectOperate : MonoBehaviour
{
    public void Start()
    {
    }

    public void Update()
    {
    }

    public void Awake()
    {
    }

    public void Main()
    {
    }
}
