// Stands in for NGUI's UIButton: a clickable object running its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled { get { return enabled; } set { enabled = value; } }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}
