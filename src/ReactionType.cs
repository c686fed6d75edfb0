/*
 * Reaction kinds, each written in XML by its name without the e prefix; eCount, equal to 8, marks
 * their number.
 */
using System.Xml.Serialization;

/// <summary>
/// 行動時の移動可否を管理する有限集合型
/// </summary>
public enum ReactionType
{
	[XmlEnum("Stand")]
	eStand,
	[XmlEnum("Sit")]
	eSit,
	[XmlEnum("Air")]
	eAir,
	[XmlEnum("Lie")]
	eLie,
	[XmlEnum("Avoid")]
	eAvoid,
	[XmlEnum("BreakFall")]
	eBreakFall,
	[XmlEnum("BreakLie")]
	eBreakLie,
	[XmlEnum("Unbeatable")]
	eUnbeatable,
	eCount,
}
