// Stand-in for the NGUI interface kit (not NGUI): NGUITools.AddChild and the button components.
using UnityEngine;
using UnityEngine.StandIn;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 pressed = new Vector3(1.1f, 1.1f, 1.1f);
}

/// <summary>On a click (or hover, by its trigger) it sends functionName to the target's scripts.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        Engine.Send(target != null ? target : gameObject, functionName, gameObject);
    }
}
