/*
 * Keeps a registry of live actors keyed by their network id, attaches each actor's gameplay
 * components by type when it registers, and later destroys and forgets actors. Actor.Start calls
 * AddActor, while RemoveActor only queues an id. The actual destruction happens in the next
 * Update, which also sweeps up entries whose Unity object was destroyed elsewhere. While a server
 * is running, destruction goes through NetworkServer.Destroy so the object is removed over the
 * network; otherwise it is a plain local Destroy.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class ActorSystem : Singleton<ActorSystem>
{
    /// <summary>
    /// Keyed by netId value. Entries can turn null when the underlying object is destroyed, because
    /// Unity objects compare equal to null after destruction.
    /// </summary>
    private Dictionary<int, Actor> m_rActorDict = new Dictionary<int, Actor>();

    /// <summary>
    /// Ids pending removal. The list may hold duplicates or ids already gone from the dictionary,
    /// and Update tolerates both.
    /// </summary>
    private List<int> m_rActorDelList = new List<int>();

    public override void Clear()
    {
        if (m_rActorDict.Count > 0)
        {
            foreach (KeyValuePair<int, Actor> kv in m_rActorDict)
            {
                Actor rActor = kv.Value;
                if (rActor == null)
                {
                    continue;
                }
                if (NetworkServer.active)
                {
                    NetworkServer.Destroy(rActor.gameObject);
                }
                else
                {
                    GameObject.Destroy(rActor.gameObject);
                }
            }
            // Entries are cleared only after the loop, since changing a Dictionary during foreach
            // throws.
            m_rActorDict.Clear();
        }
        m_rActorDelList.Clear();
    }

    protected void Update()
    {
        if (m_rActorDict.Count > 0)
        {
            // Collecting first and removing afterwards keeps the dictionary unchanged while it is
            // being enumerated.
            foreach (KeyValuePair<int, Actor> kv in m_rActorDict)
            {
                if (kv.Value == null && !m_rActorDelList.Contains(kv.Key))
                {
                    m_rActorDelList.Add(kv.Key);
                }
            }
        }
        if (m_rActorDelList.Count > 0)
        {
            foreach (int iId in m_rActorDelList)
            {
                // Skips ids already removed, for example an id queued twice in one frame.
                if (m_rActorDict.ContainsKey(iId))
                {
                    Actor rActor = m_rActorDict[iId];
                    if (rActor != null)
                    {
                        if (NetworkServer.active)
                        {
                            NetworkServer.Destroy(rActor.gameObject);
                        }
                        else
                        {
                            GameObject.Destroy(rActor.gameObject);
                        }
                    }
                    m_rActorDict.Remove(iId);
                }
            }
            m_rActorDelList.Clear();
        }
    }

    public void AddActor(Actor rActor)
    {
        if(rActor == null)
        {
            return;
        }
        // Ids come from the NetworkIdentity netId, so a second AddActor for the same object
        // returns below before components are attached again.
        rActor.Id = (int)rActor.GetComponent<NetworkIdentity>().netId.Value;
        if (m_rActorDict.ContainsKey(rActor.Id))
        {
            return;
        }
        switch (rActor.Type)
        {
            case ActorType.ePlayer:
                rActor.AddComponent<CompActor>(CompType.eActor);
                rActor.AddComponent<CompRound>(CompType.eRound);
                rActor.AddComponent<CompState>(CompType.eState);
                rActor.AddComponent<CompAnimator>(CompType.eAnimator);
                rActor.AddComponent<CompFlip>(CompType.eFlip);
                rActor.AddComponent<CompEvent>(CompType.eEvent);
                rActor.AddComponent<CompCombat>(CompType.eCombat);
                rActor.AddComponent<CompMove>(CompType.eMove);
                rActor.AddComponent<CompCollide>(CompType.eCollide);
                rActor.AddComponent<CompParam>(CompType.eParam);
                rActor.AddComponent<CompScore>(CompType.eScore);
                rActor.AddComponent<CompSound>(CompType.eSound);
                // Only the locally controlled player gets the controller and combo components and
                // becomes ActorData.Player. Any other player becomes ActorData.Target.
                if (rActor.isLocalPlayer)
                {
                    rActor.AddComponent<CompController>(CompType.eController);
                    rActor.AddComponent<CompCombo>(CompType.eCombo);
                    Singleton<ActorData>.Ref.Player = rActor;
                }
                else
                {
                    Singleton<ActorData>.Ref.Target = rActor;
                }
                break;
            case ActorType.eNpc:
                rActor.AddComponent<CompActor>(CompType.eActor);
                rActor.AddComponent<CompState>(CompType.eState);
                rActor.AddComponent<CompAnimator>(CompType.eAnimator);
                rActor.AddComponent<CompBehavior>(CompType.eBehavior);
                rActor.AddComponent<CompFlip>(CompType.eFlip);
                rActor.AddComponent<CompEvent>(CompType.eEvent);
                rActor.AddComponent<CompCombat>(CompType.eCombat);
                rActor.AddComponent<CompMove>(CompType.eMove);
                rActor.AddComponent<CompCollide>(CompType.eCollide);
                rActor.AddComponent<CompTrigger>(CompType.eTrigger);
                rActor.AddComponent<CompParam>(CompType.eParam);
                rActor.AddComponent<CompScore>(CompType.eScore);
                rActor.AddComponent<CompSound>(CompType.eSound);
                // An NPC also becomes ActorData.Target, so whichever non-local actor registers
                // last is the one stored there.
                Singleton<ActorData>.Ref.Target = rActor;
                break;
            // Unknown types get no components but are still stored below.
            default:
                break;
        }
        m_rActorDict.Add(rActor.Id, rActor);
    }

    public void RemoveActor(Actor rActor)
    {
        if (rActor == null)
        {
            return;
        }
        // Destruction is deferred to Update, and the actor stays in the dictionary until then.
        m_rActorDelList.Add(rActor.Id);
    }

    public Actor GetActorById(int iId)
    {
        if (m_rActorDict.ContainsKey(iId))
        {
            return m_rActorDict[iId];
        }
        return null;
    }
}
