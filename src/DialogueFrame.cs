/*
 * Shows one dialogue box built from the DialogueFrame prefab. The constructor builds and hides it,
 * Show fills it from a DialogueConfig and puts the bust and background on the left or right, Hide
 * deactivates it, and Destroy removes the object.
 */
using UnityEngine;

public class DialogueFrame
{
    private GameObject m_Frame;
    private UILabel    m_Content;
    private UISprite   m_LeftBust;
    private UISprite   m_RightBust;
    private UISprite    m_LeftBg;
    private UISprite    m_RightBg;

	public DialogueFrame () 
    {
        init();
	}

    /// <summary>
    /// After Destroy, the next Show rebuilds the frame, because Show calls init whenever m_Frame is
    /// null.
    /// </summary>
    public void Destroy()
    {
        Object.Destroy(m_Frame);
        m_Frame = null;
        m_Content = null;
        m_LeftBust = null;
        m_RightBust = null;
    }

    private void init()
    {
        m_Frame = GameTools.LoadUI("DialogueFrame", false);
        m_Frame.transform.parent = GameObject.Find("UIRoot").transform;
        m_Frame.transform.localScale = new Vector3(1, 1, 1);
        m_Frame.transform.localPosition = new Vector3(0, 0, 0);

        // Children are looked up by exact name, so the prefab must contain these five children.
        m_Content = m_Frame.transform.FindChild("Content").GetComponent<UILabel>();
        m_LeftBust = m_Frame.transform.FindChild("LeftBust").GetComponent<UISprite>();
        m_RightBust = m_Frame.transform.FindChild("RightBust").GetComponent<UISprite>();
        m_LeftBg = m_Frame.transform.FindChild("ContentBackgroundLeft").GetComponent<UISprite>();
        m_RightBg = m_Frame.transform.FindChild("ContentBackgroundRight").GetComponent<UISprite>();
        m_Frame.SetActive(false);
    }

    public void Show(DialogueConfig config)
    {
        if(m_Frame == null)
        {
            init();
        }

        // The frame is reattached on every Show under whichever object named UIRoot is found at
        // that moment, then reset to unit scale at the local origin.
        m_Frame.transform.parent = GameObject.Find("UIRoot").transform;
        m_Frame.transform.localScale = new Vector3(1, 1, 1);
        m_Frame.transform.localPosition = new Vector3(0, 0, 0);

        m_Frame.SetActive(true);

        m_Content.text = config.content;
        // Only one side is visible at a time. isRight true shows the right bust and background and
        // hides the left pair; false does the reverse. MakePixelPerfect resizes the bust to the
        // new sprite's native size.
        if(config.isRight)
        {
            m_LeftBust.gameObject.SetActive(false);
            m_RightBust.gameObject.SetActive(true);

            m_LeftBg.gameObject.SetActive(false);
            m_RightBg.gameObject.SetActive(true);

            m_RightBust.spriteName = config.bust;
            m_RightBust.MakePixelPerfect();
        }
        else
        {
            m_RightBust.gameObject.SetActive(false);
            m_LeftBust.gameObject.SetActive(true);

            m_LeftBg.gameObject.SetActive(true);
            m_RightBg.gameObject.SetActive(false);

            m_LeftBust.spriteName = config.bust;
            m_LeftBust.MakePixelPerfect();
        }
    }

    public void Hide()
    {
        if(m_Frame != null)
        {
            m_Frame.SetActive(false);
        }
    }
}
