/*
 * Loads block records keyed by their ActionType rather than by Tid, so each action type maps to at
 * most one record. Each record lists animation names and Target entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Serialization;


// ------------------------------------------------------
// Class
// ------------------------------------------------------

[XmlTypeAttribute("BlockRecord")]
[Serializable()]
public class BlockRecord : RecordBase
{
    [XmlElement] public ActionType Action;
    /// <summary>
    /// As a plain XmlElement list, each name is a repeated AnimName element directly under the
    /// record; having none gives an empty list.
    /// </summary>
    [XmlElement] public List<string> AnimName = new List<string>();
    [XmlElement] public List<Target> Target = new List<Target>();
}


// ------------------------------------------------------
// BlockTable
// ------------------------------------------------------

public class BlockTable
{
    public Dictionary<ActionType, BlockRecord> m_rBlockDict = new Dictionary<ActionType, BlockRecord>();

    // ------------------------------------------------------

    public bool
    LoadFromXML(string strName)
    {
        List<BlockRecord> rRecordList = GenericSerializer.Open<List<BlockRecord>>(strName);
        // A second record with the same Action throws, even if its Tid differs, because Tid is not
        // the key here.
        foreach (BlockRecord rRecord in rRecordList)
            m_rBlockDict.Add(rRecord.Action, rRecord);

        return true;
    }
}
