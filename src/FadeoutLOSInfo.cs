/*
 * Holds a renderer with its original and alpha material arrays, plus a fade-out flag that starts
 * true.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeoutLOSInfo
{
    public Renderer renderer;
    public Material[] originalMaterials;
    public Material[] alphaMaterials;

    public bool needFadeOut;

    public FadeoutLOSInfo()
    {
        this.needFadeOut = true;
    }
}
