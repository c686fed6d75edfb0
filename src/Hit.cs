/*
 * Describes hit data. Each HitRecord names an ActionType, its animation names and a list of
 * Targets, and each Target pairs animation names with a ReactionType.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region Target
public class Target
{
    [XmlElementAttribute]
    public List<string> AnimName = new List<string>();
    [XmlElementAttribute]
    public ReactionType Reaction;
}
#endregion

#region HitRecord
[System.Serializable]
[XmlTypeAttribute("HitRecord")]
public class HitRecord : RecordBase
{
    [XmlElementAttribute]
    public ActionType Action;
	[XmlElementAttribute]
    public List<string> AnimName = new List<string>();
	[XmlElementAttribute]
    public List<Target> Target = new List<Target>();
}
#endregion

#region HitTable
public class HitTable
{
    /// <summary>
    /// Keyed by Action rather than Tid, so the table holds one record per ActionType. A second
    /// record with the same Action makes Add throw during loading.
    /// </summary>
    public Dictionary<ActionType, HitRecord> m_rHitDict =
        new Dictionary<ActionType, HitRecord>();

    public bool LoadFromXML(string strName)
    {
        List<HitRecord> rList = GenericSerializer.Open<List<HitRecord>>(strName);
        foreach (HitRecord rRecord in rList)
        {
            m_rHitDict.Add(rRecord.Action, rRecord);
        }
        return true;
    }
}
#endregion
