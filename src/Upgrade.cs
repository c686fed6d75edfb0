/*
 * Loads upgrade rows with Power, Cost, Rate, Drop and Init values into a dictionary keyed by Tid.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region UpgradeRecord
[System.Serializable]
[XmlTypeAttribute("UpgradeRecord")]
public class UpgradeRecord : RecordBase
{
    [XmlElementAttribute]
    public int Power;
    [XmlElementAttribute]
    public int Cost;
    [XmlElementAttribute]
    public int Rate;
    [XmlElementAttribute]
    public int Drop;
    [XmlElementAttribute]
    public int Init;
}
#endregion

#region UpgradeTable
public class UpgradeTable
{
    public Dictionary<int, UpgradeRecord> m_rUpgradeDict =
        new Dictionary<int, UpgradeRecord>();

    public bool LoadFromXML(string strName)
    {
        List<UpgradeRecord> rList = GenericSerializer.Open<List<UpgradeRecord>>(strName);
        foreach (UpgradeRecord rRecord in rList)
        {
            // Each Tid must be unique, as Dictionary.Add throws on a repeated key and stops the
            // remaining rows from loading.
            m_rUpgradeDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
