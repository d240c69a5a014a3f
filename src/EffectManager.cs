/*
 * Component holding a private target object and parameterless EventFunc delegate.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
    private GameObject targetObject;
    public delegate void EventFunc();
}
