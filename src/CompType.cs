/// <summary>
/// コンポーネントの種類を扱う有限集合型
/// </summary>
public enum CompType
{
	eActor,
	eRound,
	eState,
	eAnimator,
	eController,
	eBehavior,
	eCombo,
	eFlip,
	eEvent,
	eCombat,
	eMove,
	eCollide,
	eTrigger,
	eParam,
	eScore,
	eSound,
	/// <summary>
	/// Equals 16, the number of component kinds, because the values count up from zero.
	/// </summary>
	eCount,
}
