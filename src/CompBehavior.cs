/*
 * Runs a stage-specific behavior tree for an NPC actor. The BehaviorBase is chosen in OnEnable
 * from the stage count, and Behave clears the action queue, runs it, and then resets the Hit and
 * Hadoken flags. Condition handlers each write a bool to the Blackboard "Condition" variable,
 * using string parameters compared against this actor's or the player's combat data, distances, or
 * random rolls. Action handlers roll a shared "Chance" value or request animations through the
 * CompAnimator.SyncCrossFade message. All of these handlers are reached only through the
 * CompBehavior.* owner messages registered below.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class CompBehavior : CompBase
{
	private CompAnimator m_rCompAnimator;
	private CompCombat m_rCompCombat;
	private CompParam m_rCompParam;

	private BehaviorBase m_rBehavior;
	/// <summary>
	/// Holds names queued by Action_Push; Action_Pop replays them first in, first out, and every
	/// Behave empties the queue.
	/// </summary>
	private Queue<string> m_rActionList = new Queue<string>();

	protected override void AddMessageListener()
	{
        m_rOwner.AddMessageListener("CompBehavior.Behave", Behave);

        m_rOwner.AddMessageListener("CompBehavior.Condition_Skippable", Condition_Skippable);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Range", Condition_Range);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Prob", Condition_Prob);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Chance", Condition_Chance);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Param", Condition_Param);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Hit", Condition_Hit);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Hadoken", Condition_Hadoken);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Move", Condition_Move);
        m_rOwner.AddMessageListener("CompBehavior.Condition_AnimTid", Condition_AnimTid);
        m_rOwner.AddMessageListener("CompBehavior.Condition_AnimName", Condition_AnimName);
        m_rOwner.AddMessageListener("CompBehavior.Condition_State", Condition_State);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Action", Condition_Action);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Judge", Condition_Judge);
        m_rOwner.AddMessageListener("CompBehavior.Condition_Reaction", Condition_Reaction);
        m_rOwner.AddMessageListener("CompBehavior.Condition_TargetState", Condition_TargetState);
        m_rOwner.AddMessageListener("CompBehavior.Condition_TargetAction", Condition_TargetAction);
        m_rOwner.AddMessageListener("CompBehavior.Condition_TargetJudge", Condition_TargetJudge);
        m_rOwner.AddMessageListener("CompBehavior.Condition_TargetReaction", Condition_TargetReaction);

        m_rOwner.AddMessageListener("CompBehavior.Action_Prob", Action_Prob);
        m_rOwner.AddMessageListener("CompBehavior.Action_Play", Action_Play);
        m_rOwner.AddMessageListener("CompBehavior.Action_Push", Action_Push);
        m_rOwner.AddMessageListener("CompBehavior.Action_Pop", Action_Pop);
    }

	protected override void Awake()
	{
        base.Awake();
	}

    protected void OnEnable()
    {
        // Integer division, so each run of STAGE_COUNT consecutive stages shares one behavior row;
        // if STAGE_COUNT were 3, stages 0 to 2 would use row 0 and stages 3 to 5 row 1.
        int nStageType = Singleton<RoundData>.Ref.StageCount / Constant.STAGE_COUNT;
        m_rBehavior = Singleton<TableSystem>.Ref.BehaviorTable[nStageType].Behavior;
    }

    protected void Start ()
	{
		m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>(CompType.eAnimator);
		m_rCompCombat = m_rOwner.GetComponent<CompCombat>(CompType.eCombat);
		m_rCompParam = m_rOwner.GetComponent<CompParam>(CompType.eParam);
	}

    public void Behave(object rParam)
    {
        // Runs only during the fight round and only while NPC behavior is switched on.
        if (Singleton<RoundData>.Ref.Round != RoundType.eFight)
            return;

        if (!Singleton<RoundData>.Ref.NpcBehave)
            return;

        m_rActionList.Clear();
        m_rBehavior.Behave();
		// Cleared after the run, so a Hit or Hadoken flag set between two Behave calls is visible
		// to Condition_Hit and Condition_Hadoken for exactly one run.
		Singleton<Blackboard>.Ref.SetVar("Hit", false);
		Singleton<Blackboard>.Ref.SetVar("Hadoken", false);
    }

    public void Condition_Skippable(object rParam)
    {
        bool bSkippable = m_rCompCombat.Skippable;
        Singleton<Blackboard>.Ref.SetVar("Condition", bSkippable);
    }

    public void Condition_Range(object rParam)
    {
        object[] rParamArray = (object[])rParam;

		float fDistX = Mathf.Abs(transform.position.x - Singleton<ActorData>.Ref.Player.transform.position.x);
		float fDistY = Mathf.Abs(transform.position.y - Singleton<ActorData>.Ref.Player.transform.position.y);

		// The parameters are the maximum x and y distances as strings, and both must hold. For
		// example, "2" and "1" with the player 1.5 away horizontally and 0 vertically gives true.
		Singleton<Blackboard>.Ref.SetVar("Condition", System.Single.Parse((string)rParamArray[0]) >= fDistX && System.Single.Parse((string)rParamArray[1]) >= fDistY);
    }

    public void Condition_Prob(object rParam)
    {
        object[] rParamArray = (object[])rParam;

		List<float> rFloatList = new List<float>();
		// Index 0 is the expected outcome and the rest are weights for MathHelper.Prob. The roll
		// is stored in Chance so later Condition_Chance checks reuse it without rolling again.
		for (int i = 1; i < rParamArray.Length; ++i)
			rFloatList.Add(System.Single.Parse((string)rParamArray[i]));

        int nRet = MathHelper.Prob(rFloatList.ToArray());
		Singleton<Blackboard>.Ref.SetVar("Chance", nRet.ToString());
        Singleton<Blackboard>.Ref.SetVar("Condition", System.Int32.Parse((string)rParamArray[0]) == nRet);
    }

    public void Condition_Chance(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        // Compares against whichever roll Condition_Prob or Action_Prob stored last.
        Singleton<Blackboard>.Ref.SetVar("Condition", System.Int32.Parse((string)rParamArray[0]) == Singleton<Blackboard>.Ref.GetVar("Chance").IVal);
    }

    public void Condition_Param(object rParam)
    {
        object[] rParamArray = (object[])rParam;
        // The first parameter must be a ParamType member name, or Enum.Parse throws. The result is
        // true when the current value is at least the second parameter.
        CompParam.ParamType eParamType = (CompParam.ParamType)System.Enum.Parse(typeof(CompParam.ParamType), (string)rParamArray[0]);

        Singleton<Blackboard>.Ref.SetVar("Condition", (System.Single.Parse((string)rParamArray[1]) <= m_rCompParam.GetParamValue(eParamType)));
    }

    public void Condition_Hit(object rParam)
    {
        bool bHit = Singleton<Blackboard>.Ref.GetVar("Hit").BVal;

        if (!bHit)
        {
            // Without a pending Hit flag, a distance-based roll decides, and a result of 0 from
            // MathHelper.Prob counts as a hit. The two nearest bands add 10 per stage group after
            // integer division; for example, distance 0.8 in stage group 2 gives 60 + 20 = 80.
            float fDistX = Mathf.Abs(transform.position.x - Singleton<ActorData>.Ref.Player.transform.position.x);
            float fRatio = 0f;
            if (fDistX <= 1f)
                fRatio = 60f + Singleton<RoundData>.Ref.StageCount / Constant.STAGE_COUNT * 10f;
            else if (fDistX > 1f && fDistX <= 2f)
                fRatio = 50f + Singleton<RoundData>.Ref.StageCount / Constant.STAGE_COUNT * 10f;
            else if (fDistX > 2f && fDistX <= 3f)
                fRatio = 40f;
            else if (fDistX > 3f)
                fRatio = 30f;

            if (MathHelper.Prob(fRatio) == 0)
                bHit = true;
        }

		Singleton<Blackboard>.Ref.SetVar("Condition", bHit);
    }

    public void Condition_Hadoken(object rParam)
    {
        bool bHadoken = Singleton<Blackboard>.Ref.GetVar("Hadoken").BVal;

        Singleton<Blackboard>.Ref.SetVar("Condition", bHadoken);
    }

	public void Condition_Move(object rParam)
	{
        bool bMove = false;
        float fPosX = transform.position.x;

        // Forces a move with positive x scale beyond x -7 or with negative x scale beyond x 7.
        // Otherwise a distance of 3 or more rolls 80, 1.5 up to 3 rolls 70, and under 1.5 never
        // moves.
        if ((transform.localScale.x > 0 && fPosX < -7)
            || (transform.localScale.x < 0 && fPosX > 7))
        {
            bMove = true;
        }
        else
        {
            float fDist = Mathf.Abs(fPosX - Singleton<ActorData>.Ref.Player.transform.position.x);
            if (fDist >= 3f)
            {
                if (MathHelper.Prob(80) == 0)
                    bMove = true;
            }
            else if (fDist >= 1.5f && fDist < 3f)
            {
                if (MathHelper.Prob(70) == 0)
                    bMove = true;
            }
        }

        Singleton<Blackboard>.Ref.SetVar("Condition", bMove);
	}

    public void Condition_AnimTid(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        int nCurAnimTableId = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
		Singleton<Blackboard>.Ref.SetVar("Condition", System.Int32.Parse((string)rParamArray[0]) == nCurAnimTableId);
    }

    public void Condition_AnimName(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        bool bCondition = false;
        for (int i = 0; i < rParamArray.Length; ++i)
        {
            // The result is true if any listed name equals the current animation name; an empty
            // parameter list gives false.
            if (string.Equals((string)rParamArray[i], m_rCompAnimator.AnimName))
            {
                bCondition = true;
                break;
            }
        }

        Singleton<Blackboard>.Ref.SetVar("Condition", bCondition);
    }

    public void Condition_State(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        StateType eState = m_rCompCombat.State;

        // Compares the enum's name text, so parameters must spell member names exactly, including
        // case.
        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eState.ToString()));
    }

    public void Condition_Action(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        ActionType eAction = m_rCompCombat.Action;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eAction.ToString()));
    }

    public void Condition_Judge(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        JudgeType eJudge = m_rCompCombat.Judge;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eJudge.ToString()));
    }

    public void Condition_Reaction(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        ReactionType eReaction = m_rCompCombat.Reaction;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eReaction.ToString()));
    }

    public void Condition_TargetState(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        // The Target variants read the player actor's CompCombat instead of this actor's.
        StateType eState = Singleton<ActorData>.Ref.Player.GetComponent<CompCombat>(CompType.eCombat).State;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eState.ToString()));
    }

    public void Condition_TargetAction(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        ActionType eAction = Singleton<ActorData>.Ref.Player.GetComponent<CompCombat>(CompType.eCombat).Action;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eAction.ToString()));
    }

    public void Condition_TargetJudge(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        JudgeType eJudge = Singleton<ActorData>.Ref.Player.GetComponent<CompCombat>(CompType.eCombat).Judge;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eJudge.ToString()));
    }

    public void Condition_TargetReaction(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        ReactionType eReaction = Singleton<ActorData>.Ref.Player.GetComponent<CompCombat>(CompType.eCombat).Reaction;

        Singleton<Blackboard>.Ref.SetVar("Condition", string.Equals((string)rParamArray[0], eReaction.ToString()));
    }

    public void Action_Prob(object rParam)
    {
        object[] rParamArray = (object[])rParam;

		List<float> rFloatList = new List<float>();
		// Unlike Condition_Prob, every parameter here is a weight, and only Chance is written;
		// Condition is left untouched.
		for (int i = 0; i < rParamArray.Length; ++i)
			rFloatList.Add(System.Single.Parse((string)rParamArray[i]));

        int nRet = MathHelper.Prob(rFloatList.ToArray());
		Singleton<Blackboard>.Ref.SetVar("Chance", nRet.ToString());
    }

	public void Action_Play(object rParam)
	{
		object[] rParamArray = (object[])rParam;

		// Goes through SyncCrossFade, so on an authoritative object the animation is also sent to
		// other clients.
		Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, (string)rParamArray[0]);
	}

    public void Action_Push(object rParam)
    {
        object[] rParamArray = (object[])rParam;

        m_rActionList.Enqueue((string)rParamArray[0]);
    }

    public void Action_Pop(object rParam)
    {
        // An empty queue does nothing; otherwise the oldest pushed name is played.
        if (0 >= m_rActionList.Count)
            return;

        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, m_rActionList.Dequeue());
    }
}
