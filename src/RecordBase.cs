/*
 * Common Tid and Name fields for every record type. Most tables key their dictionaries by Tid.
 */
using UnityEngine;

using System.Xml.Serialization;

#region RecordBase
public class RecordBase
{
    [XmlElementAttribute]
	public int Tid;
    [XmlElementAttribute]
	public string Name;
}
#endregion
