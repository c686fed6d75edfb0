/*
 * Loads actor records from XML into a dictionary keyed by each record's Tid, so other code can
 * look up an actor's materials, prefabs and animation table id by number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Serialization;


// ------------------------------------------------------
// ActorTable
// ------------------------------------------------------

[XmlTypeAttribute("ActorRecord")]
[Serializable()]
public class ActorRecord : RecordBase
{
    [XmlElement] public string Material0;
    [XmlElement] public string Material1;
    [XmlElement] public string Prefab;
    [XmlElement] public string LobbyPrefab;
    [XmlElement] public int AnimTid;
}


public class ActorTable
{
    /// <summary>
    /// Keyed by Tid and filled only by LoadFromXML; loading the same data twice fails at the first
    /// repeated key.
    /// </summary>
    public Dictionary<int, ActorRecord> m_rActorDict = new Dictionary<int, ActorRecord>();

    // ------------------------------------------------------

    public bool
    LoadFromXML(string strName)
    {
        List<ActorRecord> rRecordList = GenericSerializer.Open<List<ActorRecord>>(strName);
        foreach (ActorRecord rRecord in rRecordList)
        {
            // Dictionary.Add throws on a duplicate Tid, so each Tid may appear only once in the
            // file, and the load stops at the first repeat.
            m_rActorDict.Add(rRecord.Tid, rRecord);
        }

        return true;
    }
}
