using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Plays the actor's sounds: those sent by message and those its animations name.
/// </summary>
public class CompSound : CompBase
{
    #region Field
    private Dictionary<string, Anim> m_rAnimDict;
    #endregion

    #region Method
    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompSound.Sound", Sound);
    }

    protected override void Awake()
    {
        base.Awake();

        int iAnimTid = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
        m_rAnimDict = Singleton<TableSystem>.Ref.AnimTable[iAnimTid].AnimDict;
    }

    protected void Start()
    {
        CompEvent rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
        rCompEvent.OnDispatch[(int)CompEvent.EventType.eSound] += OnSound;
    }
    #endregion

    #region Callback
    public void OnSound(AnimationEvent rEvent)
    {
        Sound(m_rAnimDict[rEvent.stringParameter].Sound[rEvent.intParameter]);
    }

    /// <summary>
    /// rParam is a Sound; a hit with no Sound sends null.
    /// </summary>
    public void Sound(object rParam)
    {
        if (rParam == null)
        {
            return;
        }

        Singleton<SoundSystem>.Ref.PlaySfx(((Sound)rParam).Tid);
    }
    #endregion
}
