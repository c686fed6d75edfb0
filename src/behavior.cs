using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Serialization;


// ------------------------------------------------------
// Enum
// ------------------------------------------------------

[XmlTypeAttribute("BehaviorType")]
[Serializable()]
public enum BehaviorType
{
    [XmlEnum("None")] None,
    [XmlEnum("Resist")] Resist,
    [XmlEnum("Aggro")] Aggro,
}


[XmlTypeAttribute("ExpressType")]
[Serializable()]
public enum ExpressType
{
    [XmlEnum("None")] None,
    [XmlEnum("AntiTaunt")] AntiTaunt,
    [XmlEnum("Taunt")] Taunt,
    [XmlEnum("AntiDying")] AntiDying,
    [XmlEnum("Dying")] Dying,
}


// ------------------------------------------------------
// Class
// ------------------------------------------------------

public class BehaviorBase
{
    /// <summary>
    /// An NPC behaviour setting: its type, timing, repeat limit, and which action and expression to
    /// use.
    /// </summary>
    [XmlElement] public BehaviorType Behavior;
    [XmlElement] public float Time;
    [XmlElement] public float MaintainTime;
    [XmlElement] public int MaxCount;
    [XmlElement] public int Action;
    [XmlElement] public string ActionName;
    [XmlElement] public int Express;
    [XmlElement] public string ExpressName;
}


[XmlTypeAttribute("BehaviorRecord")]
[Serializable()]
public class BehaviorRecord : RecordBase
{
    [XmlElement] public BehaviorBase Behavior;
}


// ------------------------------------------------------
// BehaviorTable
// ------------------------------------------------------

public class BehaviorTable
{
    /// <summary>
    /// Behaviour records keyed by Tid; a duplicate Tid makes Add throw.
    /// </summary>
    public Dictionary<int, BehaviorRecord> m_rBehaviorDict = new Dictionary<int, BehaviorRecord>();

    // ------------------------------------------------------

    public bool
    LoadFromXML(string strName)
    {
        List<BehaviorRecord> rRecordList = GenericSerializer.Open<List<BehaviorRecord>>(strName);
        foreach (BehaviorRecord rRecord in rRecordList)
            m_rBehaviorDict.Add(rRecord.Tid, rRecord);

        return true;
    }
}
