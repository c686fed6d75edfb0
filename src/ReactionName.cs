/*
 * A serializable record pairing a player reaction type and a target reaction type with a name
 * string, read from XML.
 */
using UnityEngine;

using System.Xml.Serialization;


// ------------------------------------------------------
// Class
// ------------------------------------------------------

public class ReactionName
{
    [XmlElement] public ReactionType Player;
    [XmlElement] public ReactionType Target;
    [XmlElement] public string Name;
}
