/*
 * XML data model for actor animations. Each AnimRecord holds a list of Anim entries, and each Anim
 * carries timing values, a linked animation and a state type. It also lists Move, Hit, Reaction,
 * Hadoken, Sound and Sfx entries. AnimTable reads the records and indexes them twice: records by
 * Tid and, within each record, animations by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Serialization;


// ------------------------------------------------------
// Class
// ------------------------------------------------------

public class Move
{
    [XmlElement] public float StartTime;
    [XmlElement] public float EndTime;
    [XmlElement] public float Speed;
    [XmlElement] public float JumpSpeed;
    [XmlElement] public float Gravity;
}


public class Hit
{
    [XmlElement] public float HitTime;
    [XmlElement] public ActionType Action;
    [XmlElement] public JudgeType Judge;
    [XmlElement] public float StopTime;
    [XmlElement] public float RangeH;
    [XmlElement] public float RangeV;
    [XmlElement] public float Damage;
    [XmlElement] public string Reaction;
    
    /// <summary>
    /// A single nested element; with XmlSerializer it stays null when the XML has no Sound element.
    /// </summary>
    [XmlElement] public Sound Sound;
    /// <summary>
    /// Maps the list to a Sfxs wrapper element with Sfx items. The list is created up front, so a
    /// hit without effects has an empty list rather than null.
    /// </summary>
    [XmlArray(ElementName="Sfxs"), XmlArrayItem(ElementName="Sfx")]
    public List<Sfx> Sfx = new List<Sfx>();
}


public class Reaction
{
    [XmlElement] public float Time;
    [XmlElement] public ReactionType Type;
}


public class Hadoken
{
    [XmlElement] public int Tid;
    [XmlElement] public float Time;
    [XmlElement] public float Speed;
    [XmlElement] public int SoundTid;
    [XmlElement] public int SfxTid;
    
    [XmlElement] public PartType Part;
    [XmlElement] public float OffsetX;
    [XmlElement] public float OffsetY;

    /// <summary>
    /// A Hadoken nests a full Hit with the same shape as an animation's hits.
    /// </summary>
    [XmlElement] public Hit Hit;
}


public class Sound
{
    [XmlElement] public int Tid; // 대표
    [XmlElement] public float Time;
}


public class Sfx
{
    [XmlElement] public int Tid; // 대표
    [XmlElement] public float Time;
    
    [XmlElement] public PartType Part;
    [XmlElement] public int Target;
    [XmlElement] public float OffsetX;
    [XmlElement] public float OffsetY;
}


public class Anim
{
    [XmlElement] public string Name;
    [XmlElement] public StateType State;
    [XmlElement] public float SkipTime;
    [XmlElement] public float EndTime;
    [XmlElement] public float LinkTime;
    [XmlElement] public string LinkName;
    [XmlElement] public float FuryPoint;
    
    /// <summary>
    /// Each list is wrapped in a plural element with singular items, and each starts empty, so a
    /// missing section reads as an empty list.
    /// </summary>
    [XmlArray(ElementName="Moves"), XmlArrayItem(ElementName="Move")]
    public List<Move> Move = new List<Move>();

    [XmlArray(ElementName="Hits"), XmlArrayItem(ElementName="Hit")]
    public List<Hit> Hit = new List<Hit>();

    [XmlArray(ElementName="Reactions"), XmlArrayItem(ElementName="Reaction")]
    public List<Reaction> Reaction = new List<Reaction>();

    [XmlArray(ElementName="Hadokens"), XmlArrayItem(ElementName="Hadoken")]
    public List<Hadoken> Hadoken = new List<Hadoken>();

    [XmlArray(ElementName="Sounds"), XmlArrayItem(ElementName="Sound")]
    public List<Sound> Sound = new List<Sound>();

    [XmlArray(ElementName="Sfxs"), XmlArrayItem(ElementName="Sfx")]
    public List<Sfx> Sfx = new List<Sfx>();
}


[XmlTypeAttribute("AnimRecord")]
[Serializable()]
public class AnimRecord : RecordBase
{
    /// <summary>
    /// A plain XmlElement list has no wrapper, so each Anim appears as a repeated Anim element
    /// directly under the record.
    /// </summary>
    [XmlElement] public List<Anim> Anim = new List<Anim>();

    /// <summary>
    /// Not serialized. AnimTable.LoadFromXML fills it from the Anim list after reading, so it stays
    /// empty on a record created any other way.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, Anim> AnimDict = new Dictionary<string, Anim>();
}


// ------------------------------------------------------
// AnimTable
// ------------------------------------------------------

public class AnimTable
{
    public Dictionary<int, AnimRecord> m_rAnimDict = new Dictionary<int, AnimRecord>();

    // ------------------------------------------------------

    public bool
    LoadFromXML(string strName)
    {
        List<AnimRecord> rRecordList = GenericSerializer.Open<List<AnimRecord>>(strName);
        foreach (AnimRecord rRecord in rRecordList)
        {
            // Anim names must be unique within one record, because Dictionary.Add throws on a
            // repeat; different records may reuse a name.
            foreach (Anim rAnim in rRecord.Anim)
                rRecord.AnimDict.Add(rAnim.Name, rAnim);

            // Tids must be unique across the file for the same reason.
            m_rAnimDict.Add(rRecord.Tid, rRecord);
        }

        return true;
    }
}
