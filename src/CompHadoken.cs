/*
 * Drives a pooled projectile. OnParam must be called first: it stores the owner, Hadoken row,
 * action name and hit index, sets direction and speed, and places the projectile at one of the
 * owner's parts. Each Update checks whether the owner's opponent is inside a 2-unit box and turns
 * that into enter, stay and exit calls, which send block messages to a local player or wake a
 * controllable NPC. It then moves the projectile and turns it toward the camera. OnTriggerEnter
 * decides whether a contact ends the projectile; if it does, block state is released, an effect
 * and sound play except on walls, and the object returns to the pool.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CompHadoken : MonoBehaviour
{
	/// <summary>
	/// Sent as the first element of every CompController.Block argument array.
	/// </summary>
	public const int HADOKEN = 2;
	
	/// <summary>
	/// The enter list is rebuilt each frame, while the stay list persists across frames.
	/// </summary>
	private List<Actor> m_rHitEnterList = new List<Actor>();
	private List<Actor> m_rHitStayList = new List<Actor>();
	private Actor m_rOwner;
	private Hadoken m_rHadoken;
	private string m_strAction = string.Empty;
	private int m_iHitIndex = -1;
	private Vector3 m_rMoveDir = Vector3.zero;
	private float m_fSpeed;

	protected void Update ()
	{
		// Until OnParam runs, the projectile neither moves nor checks for hits.
		if (m_rOwner == null)
			return;

		Actor rActor = m_rOwner == Singleton<ActorData>.Ref.Player ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;

		float fDistX = Mathf.Abs(transform.position.x - rActor.transform.position.x);
		float fDistY = Mathf.Abs(transform.position.y - rActor.transform.position.y);

		// The opponent must be within 2 units on both axes. For example, dx 1.5 with dy 2.5 is out
		// of range.
		if (fDistX <= 2.0f && fDistY <= 2.0f)
			m_rHitEnterList.Add(rActor);

		// An actor that is in range now but was not tracked before counts as an enter and becomes
		// tracked.
		foreach (Actor rHit in m_rHitEnterList.ToList().Except(m_rHitStayList.ToList()))
		{
			m_rHitStayList.Add(rHit);

			OnHitEnter(rHit);
		}

		// A newly entered actor is already in the stay list here, so OnHitStay also runs in the
		// same frame as OnHitEnter.
		foreach (Actor rHit in m_rHitStayList.ToList().Intersect(m_rHitEnterList.ToList()))
			OnHitStay(rHit);
		
		// A tracked actor that is no longer in range is an exit.
		foreach (Actor rHit in m_rHitStayList.ToList().Except(m_rHitEnterList.ToList()))
		{
			m_rHitStayList.Remove(rHit);

			OnHitExit(rHit);
		}
		
		m_rHitEnterList.Clear();

		transform.position += m_rMoveDir * m_fSpeed * Time.deltaTime;
		// Uses -up as the up vector, which matches the -1 y scale set in OnParam.
		transform.LookAt(Camera.main.transform.position, -Vector3.up);
	}

	public void OnParam(object rParam)
	{
		object[] rArgs = (object[])rParam;
		m_rOwner = (Actor)rArgs[0];
		m_rHadoken = (Hadoken)rArgs[1];
		m_strAction = (string)rArgs[2];
		m_iHitIndex = (int)rArgs[3];

		CompFlip rCompFlip = m_rOwner.GetComponent<CompFlip>(CompType.eFlip);
		m_rMoveDir = rCompFlip.Forward;
		m_fSpeed = m_rHadoken.Speed;

		CompActor rCompActor = m_rOwner.GetComponent<CompActor>(CompType.eActor);
		Vector3 rPos = rCompActor.Parts[m_rHadoken.Part].position;

		// The offset follows the sign of the owner's x scale. For example, OffsetX 0.5 with scale
		// -1 gives -0.5.
		rPos.x += m_rOwner.transform.localScale.x > 0.0f ? m_rHadoken.OffsetX : -m_rHadoken.OffsetX;
		rPos.y += m_rHadoken.OffsetY;
		rPos.z = -0.6f;
		transform.position = rPos;
		// The sign of the x scale records the travel direction and is read again by OnHitStay and
		// the collision checks.
		transform.localScale = new Vector3(m_rOwner.transform.localScale.x, -1.0f, 1.0f);
	}

	public void OnHitEnter(Actor rActor)
	{
		switch (rActor.Type)
		{
		case ActorType.ePlayer:
			{
				// The block starts on enter with true; the stay and exit calls send false.
				if (rActor.isLocalPlayer == true)
					Singleton<MessageSystem>.Ref.SendMessage("CompController.Block", m_rOwner.Id, rActor.Id, new object[]{ HADOKEN, true });
			} break;

		case ActorType.eNpc:
			{
				if (rActor.GetComponent<CompCombat>(CompType.eCombat).Controllable == true )
				{
					Singleton<Blackboard>.Ref.SetVar("Hadoken", true);
					Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave", m_rOwner.Id, rActor.Id, null);
				}
			} break;
		}
	}

	public void OnHitStay(Actor rActor)
	{
		if (rActor.isLocalPlayer == false)
			return;

		// With a positive scale the projectile moves toward +x. Once its x has passed the actor's
		// x in the travel direction, the block is released.
		if (transform.localScale.x > 0.0f)
		{
			if (transform.position.x > rActor.transform.position.x)
				Singleton<MessageSystem>.Ref.SendMessage("CompController.Block", m_rOwner.Id, rActor.Id, new object[]{ HADOKEN, false });
		}
		else
		{
			if (transform.position.x < rActor.transform.position.x)
				Singleton<MessageSystem>.Ref.SendMessage("CompController.Block", m_rOwner.Id, rActor.Id, new object[]{ HADOKEN, false });
		}
	}

	public void OnHitExit(Actor rActor)
	{
		if (rActor.isLocalPlayer == false)
			return;

		Singleton<MessageSystem>.Ref.SendMessage("CompController.Block", m_rOwner.Id, rActor.Id, new object[]{ HADOKEN, false });
	}

	public void OnTriggerEnter(Collider rCollider)
	{
		// A return here keeps the projectile alive. A break falls through to the shared code that
		// ends it.
		switch (rCollider.gameObject.tag)
		{
		case "Actor":
			{
				if (m_rOwner.gameObject == rCollider.gameObject)
					return;

				Actor rActor = rCollider.gameObject.GetComponent<Actor>();
				CompCombat rCombat = rActor.GetComponent<CompCombat>(CompType.eCombat);

				// Targets in these reactions are passed through untouched. Any other reaction ends
				// the projectile, but only an owner with authority sends the Hit.
				switch (rCombat.Reaction)
				{
					case ReactionType.eLie:
					case ReactionType.eAvoid:
					case ReactionType.eBreakFall:
					case ReactionType.eBreakLie:
					case ReactionType.eUnbeatable:
						return;
					default:
					{
						if (m_rOwner.hasAuthority == true)
						{
							CompAnimator rAnimator = rActor.GetComponent<CompAnimator>(CompType.eAnimator);
							// Whether the hit counts as guarded depends on the target's current
							// animation.
							bool bGuard = CombatHelper.BlockStand(rAnimator.AnimName);

							Singleton<MessageSystem>.Ref.SendMessage("CompCombat.Hit", m_rOwner.Id, m_rOwner.Id, new object[]{ m_strAction, m_iHitIndex, rActor, bGuard } );
						}
					} break;
				}
			} break;

		case "Hadoken":
			{
				// A projectile travelling the same way is ignored; one facing the other way ends
				// this projectile.
				if (transform.localScale.x == rCollider.transform.localScale.x)
					return;
			} break;

		case "Floor":
			return;

		case "Wall":
			{
				// A wall on the side of x=0 behind the travel direction is ignored. For example,
				// moving right, a wall at x=-10 is passed and a wall at x=10 ends it.
				if (transform.localScale.x > 0.0f && rCollider.transform.position.x < 0.0f ||
					transform.localScale.x < 0.0f && rCollider.transform.position.x > 0.0f)
					return;
			} break;
		}

		// Every tracked actor gets its block released before the object is pooled.
		foreach (Actor rHit in m_rHitStayList)
			OnHitExit(rHit);

		m_rHitStayList.Clear();

		// Hitting a wall ends the projectile without an effect or sound.
		if (rCollider.gameObject.tag != "Wall")
		{
			Vector3 rPosition = transform.position;
			rPosition.z = -0.6f;

			GameObject rSfx = Singleton<ObjectPool>.Ref.Pop(Singleton<TableSystem>.Ref.SfxTable[m_rHadoken.SfxTid].Prefab, rPosition);

			rSfx.transform.localScale = new Vector3(transform.localScale.x, -1.0f, 1.0f);
			Singleton<SoundSystem>.Ref.PlaySfx(m_rHadoken.SoundTid);
		}

		// Fields other than the stay list keep their values until the next OnParam reuses this
		// object.
		Singleton<ObjectPool>.Ref.Push(gameObject);
	}	
}
