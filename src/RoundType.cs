/// <summary>
/// ラウンド状態を管理する有限集合型
/// </summary>
public enum RoundType
{
	eNone,
	eFadeOut,
	eFadeIn,
	eReady,
	eRound,
	eFight,
	/// <summary>
	/// PanelTimer sends eOver when the countdown passes zero.
	/// </summary>
	eOver,
	eResult,
	/// <summary>
	/// eCount equals the number of round states.
	/// </summary>
	eCount,
}
