/*
 * Keeps the actor facing its opponent by mirroring its transform, and mirrors facing-dependent
 * data to match. Forward gives the world direction the actor faces, FlipKey swaps left and right
 * input keys, and Flip swaps the forward and backward move animations. Facing is set in OnEnable
 * from the network role, checked again every frame while CompCombat reports Skippable, and also on
 * the "CompFlip.CheckFlip" message. When m_bFlip is true the actor faces -x.
 */
using UnityEngine;
using UnityEngine.Networking;

/*****************************************

	ClassName	: CompFlip
	Summary		: Flip Actor

*****************************************/

public class CompFlip : CompBase
{
	private CompAnimator m_rCompAnimator;
	private CompCombat m_rCompCombat;

	public bool m_bFlip = false;

	public Vector3 Forward
	{
		get { return (m_bFlip == true) ? Vector3.left : Vector3.right; }
	}

	protected override void AddMessageListener()
	{
		m_rOwner.AddMessageListener("CompFlip.CheckFlip", CheckFlip);
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected void OnEnable()
	{
		// On the server, an actor starts flipped when it is not the local player. On a client, it
		// starts flipped when it is the local player.
		if (isServer)
			Flip(!isLocalPlayer);
		else
			Flip(isLocalPlayer);
	}

	protected void Start()
	{
		m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>(CompType.eAnimator);
		m_rCompCombat = m_rOwner.GetComponent<CompCombat>(CompType.eCombat);
	}

	protected void Update()
	{
		if (m_rCompCombat.Skippable == false)
			return;

		CheckFlip(null);
	}

	public void CheckFlip(object rParam)
	{
		// The local player is compared against the Target actor, and every other actor against the
		// Player.
		Actor rTarget = (isLocalPlayer == true) ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;

		if (rTarget == null)
			return;

		// The actor turns only when the target is strictly on the other side; equal x changes
		// nothing. For example, if it is flipped at x=3 with the target at x=5, it calls
		// Flip(false).
		if (m_bFlip == true)
		{
			if (transform.position.x < rTarget.transform.position.x)
				Flip(false);
		}
		else
		{
			if (transform.position.x > rTarget.transform.position.x)
				Flip(true);
		}
	}

	public void Flip(bool bFlip)
	{
		m_bFlip = bFlip;

		Vector3 rScale = transform.localScale;

		// Taking absolute values first keeps repeated calls from stacking signs. The flipped pose
		// then negates all three axes along with the 180° roll.
		rScale.x = Mathf.Abs(rScale.x);
		rScale.y = Mathf.Abs(rScale.y);
		rScale.z = Mathf.Abs(rScale.z);

		if (m_bFlip == true)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 180.0f));
			transform.localScale = rScale * -1.0f;
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
			transform.localScale = rScale;
		}

		// OnEnable runs before Start, so the first Flip call finds this null and skips the
		// animation swap.
		if (m_rCompAnimator != null)
		{
			// A walk animation is swapped to its mirror with a zero fade, so forward and backward
			// keep their meaning after the turn.
			switch (m_rCompAnimator.AnimName)
			{
				case "Move_Forward":
				{
					Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Move_Backward", 0.0f);
				} break;

				case "Move_Backward":
				{
					Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Move_Forward", 0.0f);
				} break;
			}
		}
	}
	
	/// <summary>
	/// Only the left and right parts of a key are swapped, and only while flipped. Any other key is
	/// returned unchanged.
	/// </summary>
	public KeyType FlipKey(KeyType eKey)
	{
		if (m_bFlip == true)
		{
			switch (eKey)
			{
				case KeyType.eRight:
				{
					eKey = KeyType.eLeft;
				} break;
				
				case KeyType.eRightUp:
				{
					eKey = KeyType.eLeftUp;
				} break;
					
				case KeyType.eLeftUp:
				{
					eKey = KeyType.eRightUp;
				} break;
				
				case KeyType.eLeft:
				{
					eKey = KeyType.eRight;
				} break;
				
				case KeyType.eLeftDown:
				{
					eKey = KeyType.eRightDown;
				} break;
				
				case KeyType.eRightDown:
				{
					eKey = KeyType.eLeftDown;
				} break;
			}
		}

		return eKey;
	}

#region UNET

	private void UNetVersion()
	{
	}

	/// <summary>
	/// Same as the other components: only the base data is written.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool bDirty = false;

		bool bBase = base.OnSerialize(writer, forceAll);
		

		return bDirty | bBase;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);

	}

#endregion //UNET

}
