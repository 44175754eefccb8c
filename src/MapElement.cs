/*
 * Base component with Setup and per-frame DoUpdate hooks that do nothing unless overridden.
 */
using UnityEngine;

public class MapElement : MonoBehaviour
{
    public virtual void Setup()
    {

    }

    public virtual void DoUpdate(float deltaTime)
    {

    }
}
