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
	eCount
}
