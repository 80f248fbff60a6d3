/*
 * Keeps open UI panels on a stack, newest on top; each panel comes from the UIPanel/<type> prefab
 * and is named after its type.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SharedInstance<UIManager>
{
    internal Stack<GameObject> panels = new Stack<GameObject>();

    public void PushPanel(UIPanelType type)
    {
        GameObject panel = GameObject.Instantiate(Resources.Load("UIPanel/" + type)) as GameObject;
        panel.name = type.ToString();
        panels.Push(panel);
    }
}
