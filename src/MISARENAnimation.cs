/*
 * Base component whose Animate hook does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class MISARENAnimation : MonoBehaviour
{
    public virtual void Animate()
    {
    }
}
