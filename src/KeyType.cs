/*
 * Input keys: eNone, then eight directions running counterclockwise from Right, then buttons A, B
 * and S, each written in XML without the e prefix.
 */
using System.Xml.Serialization;

/// <summary>
/// キー情報の種類を扱う有限集合型
/// </summary>
public enum KeyType
{
	[XmlEnum("None")]
	eNone,
	[XmlEnum("Right")]
	eRight,
	[XmlEnum("RightUp")]
	eRightUp,
	[XmlEnum("Up")]
	eUp,
	[XmlEnum("LeftUp")]
	eLeftUp,
	[XmlEnum("Left")]
	eLeft,
	[XmlEnum("LeftDown")]
	eLeftDown,
	[XmlEnum("Down")]
	eDown,
	[XmlEnum("RightDown")]
	eRightDown,
	[XmlEnum("A")]
	eA,
	[XmlEnum("B")]
	eB,
	[XmlEnum("S")]
	eS,
	/// <summary>
	/// Equals 12, the number of key kinds above it.
	/// </summary>
	eCount,
}
