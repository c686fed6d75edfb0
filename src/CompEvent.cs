/*
 * Adds AnimationEvents at Awake to each animator clip that has a row in the actor's anim table and
 * no events yet, then forwards those events to listeners when the clip plays. Each clip gets a
 * start event, optional skip and link events, move start and stop pairs, and one event per hit,
 * reaction, hadoken, sound and sfx entry, and finally an end event. Unity calls the OnDispatch*
 * method named in each event's functionName. That handler drops the event unless its
 * stringParameter matches the animator's current anim name, and otherwise invokes the delegate
 * stored in the OnDispatch slot for its EventType. Other code subscribes by assigning to those
 * slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/*****************************************

	ClassName	: CompEvent
	Summary		: AnimationEvent Handler

*****************************************/

public class CompEvent : CompBase
{
	public delegate void Dispatch( AnimationEvent rEvent);
	/// <summary>
	/// Has one slot per EventType, indexed by its int value from 0 to 10. A slot left null means
	/// that kind of event is silently dropped.
	/// </summary>
	public Dispatch[] OnDispatch = new Dispatch[(int)EventType.eCount];
	private CompAnimator m_rCompAnimator;
	/// <summary>
	/// The values double as indices into OnDispatch, so eCount must stay last and equal to the
	/// number of real event types.
	/// </summary>
	public enum EventType
	{       
		eAnimStart      = 0,
		eAnimSkip       = 1,
		eAnimLink       = 2,
		eMove           = 3,
		eStop           = 4,
		eHit            = 5,
		eReaction       = 6,
		eHadoken        = 7,
		eSound          = 8,
		eSfx            = 9,
		eAnimEnd        = 10,
		eCount          = 11
	};

	protected override void AddMessageListener()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		Animator rAnimator = gameObject.GetComponent<Animator>();
		RuntimeAnimatorController rController = rAnimator.runtimeAnimatorController;

		// With no controller there are no clips to decorate.
		if (rController == null)
			return;

		// The chain goes from the actor's TableId to its AnimTid, then to a dictionary of Anim
		// rows keyed by clip name.
		int iAnimTid = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
		Dictionary<string, Anim> rAnimDict = Singleton<TableSystem>.Ref.AnimTable[iAnimTid].AnimDict;

		// One AnimationEvent is reused for every AddEvent call. Each block reassigns time,
		// functionName and intParameter, while stringParameter is set once per clip and carried
		// into all of that clip's events.
		AnimationEvent rAnimationEvent = new AnimationEvent();

		foreach (AnimationClip rClip in rController.animationClips)
		{
			if (rAnimDict.ContainsKey(rClip.name) == false)
				continue;

			// A clip that already has any events is left alone, so one that has been decorated is
			// not given a second set.
			if (rClip.events.Length > 0)
				continue;

			Anim rAnim = rAnimDict[rClip.name];

			// Clips in the eNone, eMove or eBlock states get no events at all.
			if (rAnim.State == StateType.eNone || rAnim.State == StateType.eMove || rAnim.State == StateType.eBlock)
				continue;

			// The anim name is compared against CompAnimator.AnimName in every handler, so events
			// from a clip are ignored while the animator reports a different name.
			rAnimationEvent.stringParameter = rAnim.Name;

			rAnimationEvent.time = 0.0f;
			rAnimationEvent.functionName = "OnDispatchAnimStart";
			rAnimationEvent.intParameter = 0;
			rClip.AddEvent(rAnimationEvent);

			// A SkipTime or LinkTime of zero or less means no such event.
			if (rAnim.SkipTime > 0.0f)
			{
				rAnimationEvent.time = rAnim.SkipTime;
				rAnimationEvent.functionName = "OnDispatchAnimSkip";
				rAnimationEvent.intParameter = 0;
				rClip.AddEvent(rAnimationEvent);
			}

			if (rAnim.LinkTime > 0.0f)
			{
				rAnimationEvent.time = rAnim.LinkTime;
				rAnimationEvent.functionName = "OnDispatchAnimLink";
				rAnimationEvent.intParameter = 0;
				rClip.AddEvent(rAnimationEvent);
			}

			// iKey is the entry's index in its list and is sent as intParameter. Only move start
			// events carry it; stop events always send 0. For example, two moves produce Move(0),
			// Stop(0), Move(1), Stop(0) at their start and end times.
			int iKey = 0;

			if (rAnim.Move.Count > 0)
			{
				foreach (Move rMove in rAnim.Move)
				{
					rAnimationEvent.time = rMove.StartTime;
					rAnimationEvent.functionName = "OnDispatchMove";
					rAnimationEvent.intParameter = iKey++;
					rClip.AddEvent(rAnimationEvent);

					rAnimationEvent.time = rMove.EndTime;
					rAnimationEvent.functionName = "OnDispatchStop";
					rAnimationEvent.intParameter = 0;
					rClip.AddEvent(rAnimationEvent);
				}
			}

			if (rAnim.Hit.Count > 0)
			{
				// The index restarts at 0 for each list.
				iKey = 0;

				foreach (Hit rHit in rAnim.Hit)
				{
					// A negative HitTime removes that hit from the clip; its index is still
					// counted, so later hits keep their place in the list.
					if (rHit.HitTime < 0.0f)
					{
						iKey++;
						continue;
					}

					rAnimationEvent.time = rHit.HitTime;
					rAnimationEvent.functionName = "OnDispatchHit";
					rAnimationEvent.intParameter = iKey++;
					rClip.AddEvent(rAnimationEvent);
				}
			}

			if (rAnim.Reaction.Count > 0)
			{
				iKey = 0;

				foreach (Reaction rReaction in rAnim.Reaction)
				{
					rAnimationEvent.time = rReaction.Time;
					rAnimationEvent.functionName = "OnDispatchReaction";
					rAnimationEvent.intParameter = iKey++;
					rClip.AddEvent(rAnimationEvent);
				}
			}

			if (rAnim.Hadoken.Count > 0)
			{
				iKey = 0;

				foreach (Hadoken rHadoken in rAnim.Hadoken)
				{
					rAnimationEvent.time = rHadoken.Time;
					rAnimationEvent.functionName = "OnDispatchHadoken";
					rAnimationEvent.intParameter = iKey++;
					rClip.AddEvent(rAnimationEvent);
				}
			}
			
			if (rAnim.Sound.Count > 0)
			{
				iKey = 0;

				foreach (Sound rSound in rAnim.Sound)
				{
					rAnimationEvent.time = rSound.Time;
					rAnimationEvent.functionName = "OnDispatchSound";
					rAnimationEvent.intParameter = iKey++;
					rClip.AddEvent(rAnimationEvent);
				}
			}

			if (rAnim.Sfx.Count > 0)
			{
				iKey = 0;

				foreach (Sfx rSfx in rAnim.Sfx)
				{
					rAnimationEvent.time = rSfx.Time;
					rAnimationEvent.functionName = "OnDispatchSfx";
					rAnimationEvent.intParameter = iKey++;
					rClip.AddEvent(rAnimationEvent);
				}
			}
			
			// If EndTime is zero or less, the end event falls at the clip's length. For example,
			// EndTime 0 on a 1.5 s clip puts AnimEnd at 1.5.
			rAnimationEvent.time = (rAnim.EndTime > 0.0f) ? rAnim.EndTime : rClip.length;
			rAnimationEvent.functionName = "OnDispatchAnimEnd";
			rAnimationEvent.intParameter = 0;
			rClip.AddEvent(rAnimationEvent);
		}
	}

	protected void Start()
	{
		// Every handler reads m_rCompAnimator, so the handlers depend on this having run.
		m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>(CompType.eAnimator);
	}

	/// <summary>
	/// Each handler below follows the same two steps: filter by the current anim name, then invoke
	/// its slot if one is set.
	/// </summary>
	public void OnDispatchAnimStart(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eAnimStart] != null)
			OnDispatch[(int)EventType.eAnimStart](rEvent);
	}

	public void OnDispatchAnimSkip(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eAnimSkip] != null)
			OnDispatch[(int)EventType.eAnimSkip](rEvent);
	}

	public void OnDispatchAnimLink(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eAnimLink] != null)
			OnDispatch[(int)EventType.eAnimLink](rEvent);
	}

	public void OnDispatchMove(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eMove] != null)
			OnDispatch[(int)EventType.eMove](rEvent);
	}

	public void OnDispatchStop(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eStop] != null)
			OnDispatch[(int)EventType.eStop](rEvent);
	}

	public void OnDispatchHit(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eHit] != null)
			OnDispatch[(int)EventType.eHit](rEvent);
	}

	public void OnDispatchReaction(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eReaction] != null)
			OnDispatch[(int)EventType.eReaction](rEvent);
	}

	public void OnDispatchHadoken(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eHadoken] != null)
			OnDispatch[(int)EventType.eHadoken](rEvent);
	}

	public void OnDispatchSound(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eSound] != null)
			OnDispatch[(int)EventType.eSound](rEvent);
	}

	public void OnDispatchSfx(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eSfx] != null)
			OnDispatch[(int)EventType.eSfx](rEvent);
	}

	public void OnDispatchAnimEnd(AnimationEvent rEvent)
	{
		if (m_rCompAnimator.AnimName != rEvent.stringParameter)
			return;

		if (OnDispatch[(int)EventType.eAnimEnd] != null)
			OnDispatch[(int)EventType.eAnimEnd](rEvent);
	}

#region UNET

	private void UNetVersion()
	{
	}

	/// <summary>
	/// Nothing is written beyond the base data, and bDirty stays false, so the result is the base
	/// result.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool bDirty = false;

		bool bBase = base.OnSerialize(writer, forceAll);
		

		return bDirty | bBase;
	}

	/// <summary>
	/// Reads only the base data, matching OnSerialize.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);

	}

#endregion //UNET

}
