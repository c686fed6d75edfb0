/// <summary>
/// キャラクターの種類を扱う有限集合型
/// </summary>
public enum ActorType
{
	/// <summary>
	/// eNone is 0, the default for an unset actor.
	/// </summary>
	eNone,
	ePlayer,
	eNpc,
	/// <summary>
	/// eCount equals the number of kinds and is not a real actor.
	/// </summary>
	eCount,
	/// <summary>
	/// The playable ActorTable ids, which NGUI binds as the int argument of OnSelect.
	/// </summary>
	eCharacter0 = 0,
	eCharacter1 = 1,
	eCharacter2 = 2,
	eCharacter3 = 3,
	eCharacter4 = 4,
	eCharacter5 = 5,
	eCharacter6 = 6,
	eCharacter7 = 7,
	eCharacter8 = 8,
}
