/*
 * Removes this object at scene start once characterMover.usedMagnolia shows the blossom was taken.
 */
using System;
using UnityEngine;

[Serializable]
public class magnolia : MonoBehaviour
{
    public virtual void Start()
    {
        if (characterMover.usedMagnolia) global::UnityEngine.Object.Destroy(this.gameObject);
    }
    public virtual void Update()
    {
    }
}
