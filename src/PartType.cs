/*
 * Hit-part kinds: two hands, two feet and the floor, each written in XML without the e prefix;
 * eCount is 5.
 */
using System.Xml.Serialization;

/// <summary>
/// 当たり判定の種類を扱う有限集合型
/// </summary>
public enum PartType
{
	[XmlEnum("RightHand")]
	eRightHand,
	[XmlEnum("LeftHand")]
	eLeftHand,
	[XmlEnum("RightFoot")]
	eRightFoot,
	[XmlEnum("LeftFoot")]
	eLeftFoot,
	[XmlEnum("Floor")]
	eFloor,
	eCount,
}
