/*
 * Loads store mineral packs into a Tid-keyed dictionary. ItemMineral shows Name, Cost and Count
 * from these rows and passes ProductId to PurchaseSystem.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region MineralRecord
[System.Serializable]
[XmlTypeAttribute("MineralRecord")]
public class MineralRecord : RecordBase
{
    [XmlElementAttribute]
    public string ProductId;
    [XmlElementAttribute]
    public string ProductName;
    /// <summary>
    /// Cost is kept as text and shown unchanged, unlike the integer Count.
    /// </summary>
    [XmlElementAttribute]
    public string Cost;
    [XmlElementAttribute]
    public int Count;
}
#endregion

#region MineralTable
public class MineralTable
{
    public Dictionary<int, MineralRecord> m_rMineralDict =
        new Dictionary<int, MineralRecord>();

    public bool LoadFromXML(string strName)
    {
        List<MineralRecord> rList = GenericSerializer.Open<List<MineralRecord>>(strName);
        foreach (MineralRecord rRecord in rList)
        {
            m_rMineralDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
