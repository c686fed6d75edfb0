/*
 * Action kinds, each written in XML by its name without the e prefix, such as Hit0 or Knockdown.
 */
using System.Xml.Serialization;

/// <summary>
/// アクション動作の種類を扱う有限集合型
/// </summary>
public enum ActionType
{
	[XmlEnum("Hit0")]
	eHit0,
	[XmlEnum("Hit1")]
	eHit1,
	[XmlEnum("Hit2")]
	eHit2,
	[XmlEnum("Trip")]
	eTrip,
	[XmlEnum("Lift0")]
	eLift0,
	[XmlEnum("Lift1")]
	eLift1,
	[XmlEnum("Lift2")]
	eLift2,
	[XmlEnum("Critical0")]
	eCritical0,
	[XmlEnum("Critical1")]
	eCritical1,
	[XmlEnum("Push")]
	ePush,
	[XmlEnum("Knockdown")]
	eKnockdown,
	[XmlEnum("Trample")]
	eTrample,
	[XmlEnum("Grab")]
	eGrab,
	[XmlEnum("Hold")]
	eHold,
	/// <summary>
	/// Carries no XmlEnum name and equals 14, the number of action kinds above it.
	/// </summary>
	eCount,
}
