/*
 * Hit-height classes written in XML as High, Middle or Low; eCount is 3, their number.
 */
using System.Xml.Serialization;

/// <summary>
/// 衝突した際の判定区分を扱う有限集合型
/// </summary>
public enum JudgeType
{
	[XmlEnum("High")]
	eHigh 	 = 0,
	[XmlEnum("Middle")]
	eMiddle	 = 1,
	[XmlEnum("Low")]
	eLow	 = 2,
	eCount	 = 3,
}
