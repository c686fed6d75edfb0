/*
 * Maps each hadoken Tid to a record whose only own field is a Prefab path, loaded from the XML
 * list the generic serializer opens.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region HadokenRecord
[System.Serializable]
[XmlTypeAttribute("HadokenRecord")]
public class HadokenRecord : RecordBase
{
    [XmlElementAttribute]
    public string Prefab;
}
#endregion

#region HadokenTable
public class HadokenTable
{
    public Dictionary<int, HadokenRecord> m_rHadokenDict =
        new Dictionary<int, HadokenRecord>();

    public bool LoadFromXML(string strName)
    {
        List<HadokenRecord> rList = GenericSerializer.Open<List<HadokenRecord>>(strName);
        foreach (HadokenRecord rRecord in rList)
        {
            // Each Tid must be unique, since Dictionary.Add throws on a repeat.
            m_rHadokenDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
