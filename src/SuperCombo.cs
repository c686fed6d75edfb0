/*
 * Loads per-actor super combo prices, a Gold and a Mineral amount, into a Tid-keyed dictionary
 * read by ItemSuperCombo.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region SuperComboRecord
[System.Serializable]
[XmlTypeAttribute("SuperComboRecord")]
public class SuperComboRecord : RecordBase
{
    [XmlElementAttribute]
    public int Gold;
    /// <summary>
    /// ItemSuperCombo shows the mineral price when this is above 0, but buying requires both
    /// amounts.
    /// </summary>
    [XmlElementAttribute]
    public int Mineral;
}
#endregion

#region SuperComboTable
public class SuperComboTable
{
    public Dictionary<int, SuperComboRecord> m_rSuperComboDict =
        new Dictionary<int, SuperComboRecord>();

    public bool LoadFromXML(string strName)
    {
        List<SuperComboRecord> rList = GenericSerializer.Open<List<SuperComboRecord>>(strName);
        foreach (SuperComboRecord rRecord in rList)
        {
            m_rSuperComboDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
