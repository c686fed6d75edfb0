/*
 * Defines gold packs, each with a Cost and a Count, and indexes them by Tid. ItemGold compares
 * Cost with the user's minerals and adds Count to gold.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region GoldRecord
[System.Serializable]
[XmlTypeAttribute("GoldRecord")]
public class GoldRecord : RecordBase
{
    [XmlElementAttribute]
    public int Cost;
    [XmlElementAttribute]
    public int Count;
}
#endregion

#region GoldTable
public class GoldTable
{
    public Dictionary<int, GoldRecord> m_rGoldDict =
        new Dictionary<int, GoldRecord>();

    public bool LoadFromXML(string strName)
    {
        List<GoldRecord> rList = GenericSerializer.Open<List<GoldRecord>>(strName);
        foreach (GoldRecord rRecord in rList)
        {
            // Dictionary.Add throws on a repeated Tid, so each pack id must appear once.
            m_rGoldDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
