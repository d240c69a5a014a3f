/*
 * Declares a Show and Hide pair that every deriving UI component must implement.
 */
using UnityEngine;

public abstract class UiBase : MonoBehaviour
{
    public abstract void Show();

    public abstract void Hide();
}
