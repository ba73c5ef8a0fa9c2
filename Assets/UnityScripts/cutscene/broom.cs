/*
 * Removes this object at scene start once characterMover.usedBroom shows the broom was taken.
 */
using System;
using UnityEngine;

[Serializable]
public class broom : MonoBehaviour
{
    public virtual void Start()
    {
        if (characterMover.usedBroom) global::UnityEngine.Object.Destroy(this.gameObject);
    }
    public virtual void Update()
    {
    }
}
