/*
 * Owns the full-screen fade image: each frame alpha rises toward black while isFadingOut is set
 * and falls toward clear otherwise, then is clamped to 0..1. characterMover sets isFadingOut and
 * reads the alpha.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class sceneController : MonoBehaviour
{
    public Image fadeImage;
    public float fadeSpeed = 0.6f;
    public bool isBlack;
    public bool isFadingOut;
    public virtual void Start()
    {
        this.isBlack = false;
        this.isFadingOut = false;
    }
    public virtual void Update()
    {
        if (this.isFadingOut) this.FadeToBlack();
        else this.FadeIn();
        global::UnityEngine.Color color = this.fadeImage.color;
        color.a = global::UnityEngine.Mathf.Clamp(this.fadeImage.color.a, 0, 1);
        this.fadeImage.color = color;
    }

    public virtual void FadeToBlack()
    {
        global::UnityEngine.Color color = this.fadeImage.color;
        // Lerp(0, 1, t) is t clamped to 0..1, so each frame adds deltaTime × 0.6 and a full fade
        // takes about 1.7 seconds.
        color.a = this.fadeImage.color.a + global::UnityEngine.Mathf.Lerp(0, 1, global::UnityEngine.Time.deltaTime * this.fadeSpeed);
        this.fadeImage.color = color;
    }

    public virtual void FadeIn()
    {
        global::UnityEngine.Color color = this.fadeImage.color;
        color.a = this.fadeImage.color.a - global::UnityEngine.Mathf.Lerp(0, 1, global::UnityEngine.Time.deltaTime * this.fadeSpeed);
        this.fadeImage.color = color;
    }
}
