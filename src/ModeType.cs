/// <summary>
/// 試合の種類を扱う有限集合型
/// </summary>
public enum ModeType
{
	/// <summary>
	/// eNone is 0, the default before a mode is chosen.
	/// </summary>
	eNone,
	eChallenge,
	/// <summary>
	/// In time attack, SfxRound shows round numbers up to 9.
	/// </summary>
	eTimeattack,
	eVersus,
	eTraining,
	eCount,
}
