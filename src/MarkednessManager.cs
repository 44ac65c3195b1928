/*
 * Highlights tutorial targets over a dimming mask in the battle UI. Init runs from the first
 * ShowCurtain and loads, under UIRoot/BattleUi, the mask at depth 29 and the click and long-press
 * tips at depth 30. Marking a widget raises it and its child widgets by 30 so they draw above the
 * mask. Clicks on the mask and on marked widgets, and releases of presses on the mask, go by
 * object name to TutorialManager.InteractionListener. ShowCurtain must run before any marking,
 * since Init creates the widget list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarkednessManager
{
    private const int MaskDepth = 30;

    public static MarkednessManager Instance;

    private GameObject m_Parent;
    private GameObject m_Mask;
    private GameObject m_LongPressTips;
    private GameObject m_ClickTips;
    private UISprite   m_MaskSprite;
    private List<UIWidget>  m_MarkednessWidgets;

    /// <summary>
    /// Private, so the instance comes from CreateInstance, which builds one only when Instance is
    /// null.
    /// </summary>
    private MarkednessManager()
    {

    }

    public void Destroy()
    {
        // Clearing the static Instance lets a later CreateInstance build a fresh manager.
        Instance = null;
        m_Parent = null;
        m_Mask = null;
        m_MaskSprite = null;
        if (m_MarkednessWidgets != null)
            m_MarkednessWidgets.Clear();
        m_MarkednessWidgets = null;
    }

    public static void CreateInstance()
    {
        if(Instance == null)
            Instance = new MarkednessManager();
    }

    private void Init()
    {
        m_Parent = GameObject.Find("UIRoot/BattleUi");//UI根节点
        m_MarkednessWidgets = new List<UIWidget>();

        m_Mask = GameTools.LoadUI("FightMask", false);//蒙版
        m_Mask.transform.parent = m_Parent.transform;
        m_Mask.transform.localPosition = Vector3.zero;
        m_Mask.transform.localScale = new Vector3(1, 1, 1);
        m_MaskSprite = m_Mask.GetComponent<UISprite>();
        // One below the tip depth, so both the tips and the widgets raised by MaskDepth draw above
        // the mask.
        m_MaskSprite.depth = MaskDepth - 1;
        m_Mask.SetActive(false);

        m_LongPressTips = GameTools.LoadUI("Prefab_LongPressTips", false);//长按提示
        m_LongPressTips.transform.parent = m_Parent.transform;
        m_LongPressTips.transform.localScale = new Vector3(1, 1, 1);
        m_LongPressTips.GetComponent<UISprite>().depth = MaskDepth;
        m_LongPressTips.SetActive(false);

        m_ClickTips = GameTools.LoadUI("Prefab_ClickTips", false);//点击提示
        m_ClickTips.transform.parent = m_Parent.transform;
        m_ClickTips.transform.localScale = new Vector3(1, 1, 1);
        m_ClickTips.GetComponent<UISprite>().depth = MaskDepth;
        m_ClickTips.SetActive(false);

        //监听整个UI背景框的事件  只监听点击和长按
        UIEventListener.Get(m_Mask).onClick += OnClickHandler;
        UIEventListener.Get(m_Mask).onPress += OnPressHandler;
    }

    private void OnClickHandler(GameObject go)
    {
        TutorialManager.Instance.InteractionListener(go.name, InteractionType.Click);
    }

    /// <summary>
    /// A press is reported as LongPress when it is released, that is when state is false.
    /// </summary>
    private void OnPressHandler(GameObject go, bool state)
    {
        if(!state)
            TutorialManager.Instance.InteractionListener(go.name, InteractionType.LongPress);
    }

    public void ShowLongPressTips(Vector3 position)
    {
        m_LongPressTips.transform.position = position;
        m_LongPressTips.SetActive(true);
    }

    public void ShowClickTips(Vector3 position)
    {
        m_ClickTips.transform.position = position;
        m_ClickTips.SetActive(true);
    }

    /// <summary>
    /// Example: a widget at depth 5 with a child at depth 6 goes to 35 and 36, above the mask at
    /// 29. The Contains check stops a second call from raising it again or adding a second click
    /// listener.
    /// </summary>
    public void BeMarkedness(UIWidget widget)
    {
        if(!m_MarkednessWidgets.Contains(widget))
        {
            SetDepth(widget, MaskDepth);

            m_MarkednessWidgets.Add(widget);
            UIEventListener.Get(widget.gameObject).onClick += OnClickHandler;
        }
    }
    /// <summary>
    /// Names not found among the active widgets under the UI root are ignored.
    /// </summary>
    public void BeMarkedness(string name)
    {
        UIWidget widget = GetWidgetByName(name);
        if(widget != null)
        {
            BeMarkedness(widget);
        }
    }

    public void CancelMarkedness(UIWidget widget)
    {
        if(m_MarkednessWidgets.Contains(widget))
        {
            UIEventListener.Get(widget.gameObject).onClick -= OnClickHandler;

            // Subtracts the same 30 that BeMarkedness added, which restores the original depths;
            // widgets not in the list are left alone.
            SetDepth(widget, -MaskDepth);

            m_MarkednessWidgets.Remove(widget);
        }
    }

    public void CancelAllMarkedness()
    {
        // Walks backwards so that RemoveAt does not shift entries still to be visited.
        for (int i = m_MarkednessWidgets.Count - 1; i >= 0; i--)
        {
            UIEventListener.Get(m_MarkednessWidgets[i].gameObject).onClick -= OnClickHandler;
            SetDepth(m_MarkednessWidgets[i], -MaskDepth);

            m_MarkednessWidgets.RemoveAt(i);
        }
    }

    /// <summary>
    /// Needs Init to have run, because it touches the mask and tips directly.
    /// </summary>
    public void Reset()
    {
        CancelAllMarkedness();
        m_Mask.SetActive(false);
        m_LongPressTips.SetActive(false);
        m_ClickTips.SetActive(false);
    }

    public void ShowCurtain()
    {
        if(m_Mask == null)
        {
            Init();
        }
        if(!m_Mask.activeSelf)
            m_Mask.SetActive(true);
    }

    /// <summary>
    /// Returns the first widget under UIRoot/BattleUi whose name equals name exactly, or null.
    /// GetComponentsInChildren without includeInactive skips inactive objects.
    /// </summary>
    public UIWidget GetWidgetByName(string name)
    {
        UIWidget[] us = m_Parent.transform.GetComponentsInChildren<UIWidget>();
        foreach(UIWidget ui in us)
        {
            if(ui.name.Equals(name))
            {
                return ui;
            }
        }

        return null;
    }

    /// <summary>
    /// 设置控件深度
    /// </summary>
    /// <param name="widget"></param>
    /// <param name="depth"></param>
    private void SetDepth(UIWidget widget, int depth)
    {
        // Includes the widget itself, since GetComponentsInChildren returns components on its own
        // object as well as on descendants.
        UIWidget[] us = widget.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget uw in us)
        {
            uw.depth += depth;
        }
    }
}
