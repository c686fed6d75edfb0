/*
 * Message bus between actors. SendMessage routes an undelayed message at once, or queues it with
 * an absolute due time that Update checks. Delivery looks up the receiver by id in ActorSystem and
 * passes the message name and parameter to that actor's Invoke. Messages for an unknown receiver
 * id are dropped.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Message
{
    public string m_strMessage;
    public int m_iSenderId;
    public int m_iReceiverId;
    public object m_rParam;
    /// <summary>
    /// For queued messages this holds the absolute Time.time at which the message becomes due, not
    /// the delay.
    /// </summary>
    public float m_fDelayTime;

    public Message(string strMessage, int iSenderId, int iReceiverId, object rParam, float fDelayTime)
    {
        m_strMessage = strMessage;
        m_iSenderId = iSenderId;
        m_iReceiverId = iReceiverId;
        m_rParam = rParam;
        m_fDelayTime = fDelayTime;
    }
}

public class MessageSystem : Singleton<MessageSystem>
{
    private List<Message> m_rMessageList = new List<Message>();

    public MessageSystem() {}
    public override void Clear()
    {
        m_rMessageList.Clear();
    }

    void Update()
    {
        if (m_rMessageList.Count > 0)
        {
            // Walking backwards lets RemoveAt delete a delivered message without shifting entries
            // still to be visited.
            for (int iCnt = m_rMessageList.Count - 1; iCnt >= 0; iCnt--)
            {
                if (m_rMessageList[iCnt] == null) continue;
                    
                if (Time.time >= m_rMessageList[iCnt].m_fDelayTime)
                {
                    RouteMessage(m_rMessageList[iCnt]);
                    m_rMessageList.RemoveAt(iCnt);
                }
            }
        }
    }

    public void SendMessage(string strMessage, int iSenderId, int iReceiverId, object rParam = null, float fDelayTime = 0.0f)
    {
        // A zero or negative delay delivers synchronously, before SendMessage returns.
        if (fDelayTime > 0.0f)
        {
            m_rMessageList.Add(new Message(strMessage, iSenderId, iReceiverId, rParam, Time.time + fDelayTime));
        }
        else
        {
            RouteMessage(new Message(strMessage, iSenderId, iReceiverId, rParam, fDelayTime));
        }
    }

    /// <summary>
    /// Cancels only queued messages, and all four fields must match. object.Equals lets a null
    /// rParam match entries sent with no parameter.
    /// </summary>
    public void DeleteMessage(string strMessage, int iSenderId, int iReceiverId, object rParam = null)
    {
        for (int iCnt = m_rMessageList.Count - 1; iCnt >= 0; iCnt--)
        {
            if (m_rMessageList[iCnt].m_strMessage == strMessage &&
                m_rMessageList[iCnt].m_iSenderId == iSenderId &&
                m_rMessageList[iCnt].m_iReceiverId == iReceiverId &&
                object.Equals(m_rMessageList[iCnt].m_rParam, rParam))
            {
                m_rMessageList.RemoveAt(iCnt);
            }
        }
    }

    void RouteMessage(Message rMessage)
    {
        Actor rActor = Singleton<ActorSystem>.Ref.GetActorById(rMessage.m_iReceiverId);

        if (rActor != null)
        {
            // The sender id plays no part in delivery.
            rActor.Invoke(rMessage.m_strMessage, rMessage.m_rParam);
        }
    }
}
