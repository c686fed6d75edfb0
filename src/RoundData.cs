/*
 * Holds the settings of the current round as one shared instance. NetworkSystem reads Mode to
 * decide how to create players and how to shut down.
 */
using UnityEngine;

public class RoundData : Singleton<RoundData>
{
    private ModeType m_eMode;
    private RoundType m_eRound;
    private int m_iStageCount;
    private int m_iRoundCount;
    private int m_iTimeCount = Constant.ROUND_TIME;
    private bool m_bAutoBlock = true;
    private bool m_bNpcBehave = true;

    public ModeType Mode { get { return m_eMode; } set { m_eMode = value; } }
    public RoundType Round { get { return m_eRound; } set { m_eRound = value; } }
    public int TimeCount { get { return m_iTimeCount; } set { m_iTimeCount = value; } }
    public int StageCount { get { return m_iStageCount; } set { m_iStageCount = value; } }
    public int RoundCount { get { return m_iRoundCount; } set { m_iRoundCount = value; } }
    public bool AutoBlock { get { return m_bAutoBlock; } set { m_bAutoBlock = value; } }
    public bool NpcBehave { get { return m_bNpcBehave; } set { m_bNpcBehave = value; } }

    /// <summary>
    /// Puts back exactly the values set by the field initializers: no mode, no round, the full
    /// round time, zero counts, and both flags on.
    /// </summary>
    public override void Clear()
    {
        m_eMode = ModeType.eNone;
        m_eRound = RoundType.eNone;
        m_iTimeCount = Constant.ROUND_TIME;
        m_iStageCount = 0;
        m_iRoundCount = 0;
        m_bAutoBlock = true;
        m_bNpcBehave = true;
    }
}
