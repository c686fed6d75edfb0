using UnityEngine;

/// <summary>
/// State hooks for one round phase: Init once, then Enter, Update each frame, Exit on transition.
/// </summary>
public class RoundBase
{
	/// <summary>
	/// 초기화.
	/// </summary>
	public virtual void OnRoundInit()
	{
	}

	/// <summary>
	/// 진입.
	/// </summary>
	public virtual void OnRoundEnter()
	{
	}

	/// <summary>
	/// 구동.
	/// </summary>
	public virtual void OnRoundUpdate()
	{
	}

	/// <summary>
	/// 퇴장.
	/// </summary>
	public virtual void OnRoundExit()
	{
	}
}
