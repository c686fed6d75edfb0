/*
 * Loads text rows, each holding En and Kr strings besides Tid and Name, into a dictionary keyed by
 * Tid.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region LocalizeRecord
[System.Serializable]
[XmlTypeAttribute("LocalizeRecord")]
public class LocalizeRecord : RecordBase
{
    [XmlElementAttribute]
    public string En;
    [XmlElementAttribute]
    public string Kr;
}
#endregion

#region LocalizeTable
public class LocalizeTable
{
    public Dictionary<int, LocalizeRecord> m_rLocalizeDict =
        new Dictionary<int, LocalizeRecord>();

    public bool LoadFromXML(string strName)
    {
        List<LocalizeRecord> rList = GenericSerializer.Open<List<LocalizeRecord>>(strName);
        foreach (LocalizeRecord rRecord in rList)
        {
            // A repeated Tid makes Add throw, so each text id must appear once in the XML.
            m_rLocalizeDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
