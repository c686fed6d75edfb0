/*
 * Loads sound settings and resolves each record's audio clip while the table is built, so lookups
 * by Tid get a ready Clip.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region SoundRecord
[System.Serializable]
[XmlTypeAttribute("SoundRecord")]
public class SoundRecord : RecordBase
{
    [XmlElementAttribute]
    public float Volume;
    [XmlElementAttribute]
    public int Loop;
    [XmlElementAttribute]
	public string Prefab;
    /// <summary>
    /// XmlIgnore keeps the clip out of the XML. LoadFromXML fills it from Resources, and the as
    /// cast leaves null when the asset is missing or is not an AudioClip.
    /// </summary>
    [XmlIgnore]
    public AudioClip Clip;
}
#endregion

#region SoundTable
public class SoundTable
{
    public Dictionary<int, SoundRecord> m_rSoundDict =
        new Dictionary<int, SoundRecord>();

    public bool LoadFromXML(string strName)
    {
        List<SoundRecord> rList = GenericSerializer.Open<List<SoundRecord>>(strName);
        foreach (SoundRecord rRecord in rList)
		{
            rRecord.Clip = Resources.Load(rRecord.Prefab) as AudioClip;

			m_rSoundDict.Add(rRecord.Tid, rRecord);
		}
        return true;
    }
}
#endregion
