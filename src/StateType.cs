/*
 * Character state kinds, each written in XML by its name without the e prefix; eNone follows the
 * active states, so it is 10 rather than 0, and eCount is 11.
 */
using System.Xml.Serialization;

/// <summary>
/// 状態の種類を扱う有限集合型
/// </summary>
public enum StateType
{
	[XmlEnum("Idle")]
	eIdle,
	[XmlEnum("Move")]
	eMove,
	[XmlEnum("Jump")]
	eJump,
	[XmlEnum("Landing")]
	eLanding,
	[XmlEnum("Block")]
	eBlock,
	[XmlEnum("Dash")]
	eDash,
	[XmlEnum("Action")]
	eAction,
	[XmlEnum("Reaction")]
	eReaction,
	[XmlEnum("Hold")]
	eHold,
	[XmlEnum("Event")]
	eEvent,
	[XmlEnum("None")]
	eNone,
	eCount,
}
