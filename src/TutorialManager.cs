/*
 * Runs a tutorial step group as a sequence. CreateInstance loads the dialogue, step and group
 * tables, and the constructor creates MarkednessManager. Show raises the mask, resets the index
 * and builds step 0. Each interaction the current step accepts runs its exit handler, logs the
 * step and moves to the next index. Running past the last step clears the marks and hides the
 * dialogue.
 */
using UnityEngine;

public class TutorialManager
{
    public static TutorialManager Instance;
    
    private DialogueFrame   m_DialogueFrame;                  //对话框

    private StepGroupConfig m_StepGroupConfig;
    private int             m_StepIndex;
    private StepItem        m_CurStep;                        //当前阶段

    private TutorialManager()
    {
        MarkednessManager.CreateInstance();
    }

    public DialogueFrame DialogueFrame
    {
        get
        {
            // The dialogue frame is created on first access.
            if(m_DialogueFrame == null)
            {return m_DialogueFrame = new DialogueFrame();}
            return m_DialogueFrame;
        }
    }

    public void Destroy()
    {
        Instance = null;
        if(m_DialogueFrame != null)
        {
            m_DialogueFrame.Destroy();
            m_DialogueFrame = null;
        }
        m_StepGroupConfig = null;
        m_CurStep = null;
    }

    public static void CreateInstance()
    {
        if(Instance == null)
        {
            DialogueConfig.Load();
            StepConfig.Load();
            StepGroupConfig.Load();
            Instance = new TutorialManager();
        }
    }

    /// <summary>
    /// 交互监听
    /// </summary>
    /// <param name="interactionObject">交互对象名称</param>
    /// <param name="interactionType">交互类型</param>
    /// <returns>交互是否满足当前阶段需求</returns>
    public bool InteractionListener(string interactionObject, InteractionType interactionType)
    {
        // Returns false when there is no current step, which is the case before Show and after a
        // group finishes.
        if(m_CurStep != null&&m_CurStep.Evaluate(interactionObject, interactionType))
        {
            m_CurStep.Exit();

            m_StepIndex++;
            if (m_CurStep.StepConfig != null)
            {
                // The log uses the finished step's dialogue id and the index it is moving to.
                string operationstr = "guide:log:BattleGuide:" + m_CurStep.StepConfig.dialogueId + ":" + m_StepIndex;
                UIManager.GetInstance().SendNewHandOperationData(operationstr);
            }
            NextStep(m_StepIndex);

            return true;
        }
        return false;
    }

    /// <summary>
    /// 进入下一阶段
    /// </summary>
    public void NextStep(int index)
    {
        // Example: for steps [a, b], index 0 and 1 build steps a and b, and index 2 ends the
        // group. Each step id must be present in StepConfig.dic.
        if (index < m_StepGroupConfig.steps.Count)
        {
            NextStep(StepConfig.dic[m_StepGroupConfig.steps[index]]);
        }
        else
        {
            m_CurStep = null;
            MarkednessManager.Instance.Reset();
            DialogueFrame.Hide();
        }
    }

    /// <summary>
    /// 进入下一阶段
    /// </summary>
    /// <param name="step">新的阶段</param>
    public void NextStep(StepConfig config)
    {
        m_CurStep = new StepItem(config);
        m_CurStep.Enter();
    }

    public void Show(StepGroupConfig config)
    {
        // The curtain comes first because it runs MarkednessManager's Init, which the new step's
        // marking needs.
        MarkednessManager.Instance.ShowCurtain();

        m_StepGroupConfig = config;
        
        m_StepIndex = 0;
        NextStep(m_StepIndex);
    }
}
