/*
 * Shows a UI image that fades in and then out once, while the spawned granny's animator plays its
 * talking state. Start needs Granny(Clone) and Panel in the scene: it takes the granny's Animator,
 * parents the image under Panel and clears its alpha. Update raises alpha, switches to fading out
 * once it reaches 1, and destroys the object after alpha drops below 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TalkingFader : MonoBehaviour
{
    public virtual void Start()
    {
        this.animator = global::UnityEngine.GameObject.Find("Granny(Clone)").GetComponent<global::UnityEngine.Animator>();
        this.gameObject.transform.SetParent(global::UnityEngine.GameObject.Find("Panel").transform);
        global::UnityEngine.Color startColor = this.GetComponent<global::UnityEngine.UI.Image>().color;
        startColor.a = 0;
        this.GetComponent<global::UnityEngine.UI.Image>().color = startColor;
    }
    public virtual void Update()
    {
        if (this.GetComponent<global::UnityEngine.UI.Image>().color.a < 1 && !this.fadedIn)
        {
            global::UnityEngine.Color inColor = this.GetComponent<global::UnityEngine.UI.Image>().color;
            // Alpha changes by 0.4 per second, so each half lasts about 2.5 seconds; fadedIn is
            // set on the frame alpha reaches 1, and fading out starts that same frame.
            inColor.a = inColor.a + 0.4f * global::UnityEngine.Time.deltaTime;
            this.GetComponent<global::UnityEngine.UI.Image>().color = inColor;
            if (!this.animator.GetBool("isTalking")) this.animator.SetBool("isTalking", true);
        }
        else this.fadedIn = true;
        if (this.fadedIn)
        {
            global::UnityEngine.Color outColor = this.GetComponent<global::UnityEngine.UI.Image>().color;
            outColor.a = outColor.a - 0.4f * global::UnityEngine.Time.deltaTime;
            this.GetComponent<global::UnityEngine.UI.Image>().color = outColor;
            if (this.GetComponent<global::UnityEngine.UI.Image>().color.a < 0)
            {
                global::UnityEngine.Object.Destroy(this.gameObject);
                if (this.animator.GetBool("isTalking")) this.animator.SetBool("isTalking", false);
            }
        }
    }
    public bool fadedIn;
    public global::UnityEngine.Animator animator;
}
