using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Round state machine keyed by RoundType, run by the local player's copy; a change requested by
/// message takes effect on the next Update, as in CompState.
/// </summary>
public class CompRound : CompBase
{
    private RoundBase m_rCurRound;
    private RoundType m_eNextRound = RoundType.eNone;
    private Dictionary<RoundType, RoundBase> m_rRoundDict = new Dictionary<RoundType, RoundBase>();

    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompRound.Change", Change);
    }

    protected override void Awake()
    {
        base.Awake();

        m_rRoundDict.Add(RoundType.eFadeOut, new RoundFadeOut());
        m_rRoundDict.Add(RoundType.eFadeIn, new RoundFadeIn());
        m_rRoundDict.Add(RoundType.eReady, new RoundReady());
        m_rRoundDict.Add(RoundType.eRound, new RoundRound());
        m_rRoundDict.Add(RoundType.eFight, new RoundFight());
        m_rRoundDict.Add(RoundType.eOver, new RoundOver());
        m_rRoundDict.Add(RoundType.eResult, new RoundResult());
    }

    protected IEnumerator Start()
    {
        if (isLocalPlayer == false)
            yield break;

        foreach (KeyValuePair<RoundType, RoundBase> Item in m_rRoundDict)
        {
            Item.Value.OnRoundInit();
        }

        // The first round starts once both fighters are registered.
        while (Singleton<ActorData>.Ref.Player == null || Singleton<ActorData>.Ref.Target == null)
            yield return null;

        Change(RoundType.eReady);
    }

    protected void Update()
    {
        if (m_rCurRound != null)
        {
            m_rCurRound.OnRoundUpdate();
        }

        if (m_eNextRound != RoundType.eNone)
        {
            if (m_rCurRound != null)
            {
                m_rCurRound.OnRoundExit();
            }

            m_rCurRound = m_rRoundDict[m_eNextRound];
            Singleton<RoundData>.Ref.Round = m_eNextRound;
            m_eNextRound = RoundType.eNone;
            m_rCurRound.OnRoundEnter();
        }
    }

    /// <summary>
    /// rParam must be a boxed RoundType; the last request in a frame wins.
    /// </summary>
    public void Change(object rParam)
    {
        m_eNextRound = (RoundType)rParam;
    }

    [ClientRpc]
    public void RpcExit()
    {
        NetworkManager.networkSceneName = string.Empty;

        GameObject rSfxStage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageOut");
        if (isServer == true)
        {
            rSfxStage.GetComponent<SfxStage>().SetParam(() => {
                NetworkSystem.Ref.Stop();
            });
        }
    }
}
