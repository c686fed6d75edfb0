/*
 * Loads effect records, each adding a Prefab path to Tid and Name, into a dictionary keyed by Tid.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region SfxRecord
[System.Serializable]
[XmlTypeAttribute("SfxRecord")]
public class SfxRecord : RecordBase
{
    [XmlElementAttribute]
    public string Prefab;
}
#endregion

#region SfxTable
public class SfxTable
{
    public Dictionary<int, SfxRecord> m_rSfxDict =
        new Dictionary<int, SfxRecord>();

    public bool LoadFromXML(string strName)
    {
        List<SfxRecord> rList = GenericSerializer.Open<List<SfxRecord>>(strName);
        foreach (SfxRecord rRecord in rList)
        {
            // Add throws if two records share a Tid, which stops the rest of the list from
            // loading.
            m_rSfxDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
