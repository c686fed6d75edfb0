using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Score and combo count: damage the actor deals adds to both and shows on its PanelActor with
/// the damage and combo effects; the opponent leaving its reaction resets the count.
/// </summary>
public class CompScore : CompBase
{
    #region Field
    private PanelActor m_rPanelActor;
    private int m_iTotalScore;
    private int m_iComboCount;
    #endregion

    #region Property
    public int TotalScore
    {
        get { return m_iTotalScore; }
    }
    #endregion

    #region Method
    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompScore.Add", Add);
        m_rOwner.AddMessageListener("CompScore.ComboCount", ComboCount);
    }

    protected void OnEnable()
    {
        GameObject rPanel = (isServer == isLocalPlayer) ?
            GameObject.Find("PanelPlayer") : GameObject.Find("PanelTarget");
        m_rPanelActor = rPanel.GetComponent<PanelActor>();
        m_rPanelActor.ChangeScore(m_iTotalScore);
        m_iComboCount = 0;
    }
    #endregion

    #region Callback
    /// <summary>
    /// rParam is the damage dealt as a float, 0 for a blocked hit, which scores nothing.
    /// </summary>
    public void Add(object rParam)
    {
        int iScore = (int)(float)rParam;
        if (iScore <= 0)
        {
            return;
        }

        m_iTotalScore += iScore;
        m_rPanelActor.ChangeScore(m_iTotalScore);

        GameObject rDamage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Damage", m_rPanelActor.transform);
        rDamage.GetComponent<SfxDamage>().SetParam(iScore);

        // A combo shows from its second hit on.
        if (++m_iComboCount > 1)
        {
            GameObject rCombo = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Combo", m_rPanelActor.transform);
            rCombo.GetComponent<SfxCombo>().SetParam(m_iComboCount);
        }
    }

    public void ComboCount(object rParam)
    {
        m_iComboCount = (int)rParam;
    }
    #endregion
}
