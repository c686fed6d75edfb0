/*
 * Describes combo data read from XML. Each ComboRecord carries a prefab path and a list of Combo
 * entries. ComboTable fills a dictionary keyed by each record's Tid from the list the generic
 * serializer opens.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region Combo
public class Combo
{
    [XmlElementAttribute]
    public string ActionName;
    /// <summary>
    /// XmlArray with XmlArrayItem nests the items as ReactionName elements inside one ReactionNames
    /// wrapper, and Keys below uses the same shape. ComboRecord's XmlElement list instead repeats
    /// Combo elements with no wrapper.
    /// </summary>
    [XmlArrayAttribute("ReactionNames")]
    [XmlArrayItemAttribute("ReactionName")]
    public List<ReactionName> ReactionName = new List<ReactionName>();
    [XmlArrayAttribute("Keys")]
    [XmlArrayItemAttribute("Key")]
    public List<KeyType> Key = new List<KeyType>();
    [XmlElementAttribute]
    public int Continuous;
}
#endregion

#region ComboRecord
[System.Serializable]
[XmlTypeAttribute("ComboRecord")]
public class ComboRecord : RecordBase
{
    [XmlElementAttribute]
    public string Prefab;
    [XmlElementAttribute]
    public List<Combo> Combo = new List<Combo>();
}
#endregion

#region ComboTable
public class ComboTable
{
    public Dictionary<int, ComboRecord> m_rComboDict =
        new Dictionary<int, ComboRecord>();

    public bool LoadFromXML(string strName)
    {
        List<ComboRecord> rList = GenericSerializer.Open<List<ComboRecord>>(strName);
        foreach (ComboRecord rRecord in rList)
        {
            // Dictionary.Add throws on a repeated Tid, so each combo record needs its own id.
            m_rComboDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
