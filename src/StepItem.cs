/*
 * A live tutorial step. The constructor marks the step's widgets, places a click or long-press
 * tip, shows or hides the dialogue, and builds the enter and exit handlers from the configured
 * types. TutorialManager calls Enter right after construction, Evaluate on each forwarded
 * interaction, and Exit once an interaction passes.
 */
using UnityEngine;

public class StepItem
{
    private StepConfig m_StepConfig;

    private Handler m_EnterHandler;
    private Handler m_ExitHandler;

    public StepItem(StepConfig config)
    {
        m_StepConfig = config;

        foreach (string w in m_StepConfig.markednessWidgets)
        {
            MarkednessManager.Instance.BeMarkedness(w);
        }

        if(m_StepConfig.markednessWidgets.Count > 0)
        {
            UIWidget ui = MarkednessManager.Instance.GetWidgetByName(m_StepConfig.markednessWidgets[0]);
            if(ui != null)
            {
                GameObject go = ui.gameObject;
                // The tip goes at the point 100 units along the first marked widget's local y
                // axis, converted to world space. Only Click and LongPress steps show a tip, and
                // none appears if that first widget is not found.
                Vector3 position = go.transform.TransformPoint(0, 100, 0);
                if(m_StepConfig.interactionType == InteractionType.Click)
                {
                    MarkednessManager.Instance.ShowClickTips(position);
                }
                else if(m_StepConfig.interactionType == InteractionType.LongPress)
                {
                    MarkednessManager.Instance.ShowLongPressTips(position);
                }
            }
        }

        // Dialogue id 0 means no dialogue and hides the frame; any other id must exist in
        // DialogueConfig.dic.
        if(config.dialogueId != 0)
        {
            TutorialManager.Instance.DialogueFrame.Show(DialogueConfig.dic[config.dialogueId]);
        }
        else
        {
            TutorialManager.Instance.DialogueFrame.Hide();
        }

        m_EnterHandler = CreateHanndler(config.enterHandler);
        m_ExitHandler = CreateHanndler(config.exitHandler);
    }

    public StepConfig StepConfig
    {
        get
        {
            return m_StepConfig;
        }
    }

    /// <summary>
    /// Only the four listed HandleType values produce a handler; any other value leaves null.
    /// </summary>
    private Handler CreateHanndler(HandleType type)
    {
        Handler handler = null;
        switch(type)
        {
            case HandleType.Nothing:
                handler = new NothingHandler();
                break;
            case HandleType.PauseHandler:
                handler = new PauseHandler();
                break;
            case HandleType.ResumeHandler:
                handler = new ResumeHandler();
                break;
            case HandleType.EngFullHandler:
                handler = new EngFullHandler();
                break;
        }

        return handler;
    }

    /// <summary>
    /// 环境评估, 评估交互是否满足当前配置要求
    /// </summary>
    /// <param name="interactionName"></param>
    /// <param name="interactionType"></param>
    /// <returns></returns>
    public bool Evaluate(string interactionName, InteractionType interactionType)
    {
        // Only targetType TargetAll accepts every interaction. Otherwise both the type and the
        // exact widget name must match, so an empty interactionWidgetName matches only an empty
        // name.
        if(m_StepConfig.targetType == InteractionTargetType.TargetAll)
        {
            return true;
        }
        else
        {
            if(m_StepConfig.interactionType == interactionType && m_StepConfig.interactionWidgetName.Equals(interactionName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 进入步骤
    /// </summary>
    public virtual void Enter()
    {
        m_EnterHandler.Handle(m_StepConfig);
    }

    /// <summary>
    /// 离开步骤
    /// </summary>
    public virtual void Exit()
    {
        m_ExitHandler.Handle(m_StepConfig);
    }
}
