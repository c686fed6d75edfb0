/*
 * Wraps a networked game object as an actor that registers itself with ActorSystem on Start, keeps
 * one component per CompType slot, and routes string-keyed messages to callbacks. ActorSystem
 * fills the component slots during registration, and other code reads them back by slot and talks
 * to the actor through AddMessageListener and Invoke.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;

public class Actor : NetworkBehaviour
{
    public delegate void Callback(object rObject);

    [SyncVar]
    public ActorType m_eType;

    public int m_iTableId = -1;

    /// <summary>
    /// Set by ActorSystem.AddActor from the NetworkIdentity netId, and -1 until then.
    /// </summary>
    private int m_iId = -1;

    private Dictionary<CompType, CompBase> m_rCompDict = new Dictionary<CompType, CompBase>();

    private Dictionary<string, Delegate> m_rMessageListenerDict = new Dictionary<string, Delegate>();

    public ActorType Type
    {
        get
        {
            return m_eType;
        }
    }

    public int TableId
    {
        get
        {
            return m_iTableId;
        }
        set
        {
            m_iTableId = value;
        }
    }

    public int Id
    {
        get
        {
            return m_iId;
        }
        set
        {
            m_iId = value;
        }
    }

    public void Start()
    {
        Singleton<ActorSystem>.Ref.AddActor(this);
    }

    public void AddComponent<T>(CompType eCompType) where T : Component
    {
        // Reuses a component already on the object so that registering twice does not attach a
        // duplicate. If T is not a CompBase, the cast yields null and null is stored.
        CompBase rComponent = gameObject.GetComponent<T>() as CompBase;
        if (rComponent == null)
        {
            rComponent = gameObject.AddComponent<T>() as CompBase;
        }
        // The first registration for a slot wins, and later calls leave the stored component
        // unchanged.
        if (!m_rCompDict.ContainsKey(eCompType))
        {
            m_rCompDict.Add(eCompType, rComponent);
        }
    }

    public T GetComponent<T>(CompType eCompType) where T : class
    {
        if (!m_rCompDict.ContainsKey(eCompType))
        {
            return null;
        }

        // Returns null when the stored component is not a T.
        return m_rCompDict[eCompType] as T;
    }

    public void AddMessageListener(string strMessage, Callback rCallback)
    {
        if (!m_rMessageListenerDict.ContainsKey(strMessage))
        {
            m_rMessageListenerDict.Add(strMessage, null);
        }
        // Combining with the null placeholder yields just rCallback. Each later call appends, so
        // Invoke runs the callbacks in the order they were added.
        m_rMessageListenerDict[strMessage] = (m_rMessageListenerDict[strMessage] as Callback) + rCallback;
    }

    public void Invoke(string strMessage, object rObject)
    {
        if (!m_rMessageListenerDict.ContainsKey(strMessage))
        {
            return;
        }

        Callback rCallback = m_rMessageListenerDict[strMessage] as Callback;
        if (rCallback != null)
        {
            rCallback(rObject);
        }
    }
}
