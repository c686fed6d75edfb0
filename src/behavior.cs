/*
 * Loads behaviour records from XML into a dictionary keyed by Tid, where each record wraps one
 * BehaviorBase object read by the XML serializer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Serialization;


// ------------------------------------------------------
// Class
// ------------------------------------------------------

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
    /// Filled only by LoadFromXML. A second load of the same file throws at the first Tid that is
    /// already present.
    /// </summary>
    public Dictionary<int, BehaviorRecord> m_rBehaviorDict = new Dictionary<int, BehaviorRecord>();

    // ------------------------------------------------------

    public bool
    LoadFromXML(string strName)
    {
        List<BehaviorRecord> rRecordList = GenericSerializer.Open<List<BehaviorRecord>>(strName);
        // Dictionary.Add throws on a repeated Tid, ending the load partway with the earlier
        // records already added.
        foreach (BehaviorRecord rRecord in rRecordList)
            m_rBehaviorDict.Add(rRecord.Tid, rRecord);

        return true;
    }
}
