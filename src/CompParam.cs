using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Hit and fury points: both reset when the actor is enabled and show on its PanelActor; hit
/// points running out in the fight ends the round.
/// </summary>
public class CompParam : CompBase
{
    public enum ParamType
    {
        eHp,
        eFp,
    }

    #region Field
    // Fury points show in four steps of 100.
    private float[] m_rMaxValue = { 1000.0f, 400.0f };
    private float[] m_rValue = new float[2];
    private PanelActor m_rPanelActor;
    #endregion

    #region Method
    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompParam.Add", Add);
        m_rOwner.AddMessageListener("CompParam.Sub", Sub);
    }

    protected void OnEnable()
    {
        // The server's local player and a client's remote player use PanelPlayer, as in CompActor.
        GameObject rPanel = (isServer == isLocalPlayer) ?
            GameObject.Find("PanelPlayer") : GameObject.Find("PanelTarget");
        m_rPanelActor = rPanel.GetComponent<PanelActor>();

        SetParamValue(ParamType.eHp, m_rMaxValue[(int)ParamType.eHp], false);
        SetParamValue(ParamType.eFp, 0.0f, false);
    }

    public float GetParamValue(ParamType eParam)
    {
        return m_rValue[(int)eParam];
    }

    public float GetMaxParamValue(ParamType eParam)
    {
        return m_rMaxValue[(int)eParam];
    }

    private void SetParamValue(ParamType eParam, float fValue, bool bTween)
    {
        m_rValue[(int)eParam] = Mathf.Clamp(fValue, 0.0f, m_rMaxValue[(int)eParam]);
        m_rPanelActor.ChangeParam(eParam, m_rValue[(int)eParam] / m_rMaxValue[(int)eParam], bTween);

        // A knockout ends the fight; the local player runs the rounds.
        if (eParam == ParamType.eHp && m_rValue[(int)eParam] <= 0.0f &&
            Singleton<RoundData>.Ref.Round == RoundType.eFight)
        {
            Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", Singleton<ActorData>.Ref.Player.Id, Singleton<ActorData>.Ref.Player.Id, RoundType.eOver);
        }
    }
    #endregion

    #region Callback
    /// <summary>
    /// rParam is object[] { ParamType, float }.
    /// </summary>
    public void Add(object rParam)
    {
        object[] rParams = (object[])rParam;
        ParamType eParam = (ParamType)rParams[0];
        SetParamValue(eParam, GetParamValue(eParam) + (float)rParams[1], true);
    }

    public void Sub(object rParam)
    {
        object[] rParams = (object[])rParam;
        ParamType eParam = (ParamType)rParams[0];
        SetParamValue(eParam, GetParamValue(eParam) - (float)rParams[1], true);
    }
    #endregion
}
