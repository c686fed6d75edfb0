/*
 * Tracks its fighter's combat state from animation data and resolves hits between the fighter and
 * its opponent. Whenever the animator dispatches a new animation, OnReset copies state, action,
 * judge and reaction from that animation's table entry. Animation events then drive skipping,
 * linking, reactions, projectile spawning and hit checks. OnHit runs only on the authoritative
 * instance during the fight round and filters by facing, range, the target's reaction and
 * blocking. Hit then computes damage and applies it locally through ComHit, while CmdHit and
 * RpcHit replay it on the other clients. ComHit sends a Struck message to the target, whose Struck
 * plays the reaction and subtracts health unless the hit was blocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class CompCombat : CompBase {
    protected Dictionary<string, Anim> m_rAnimDict;
    protected CharacterController m_rController;
    protected CompAnimator m_rCompAnimator;

    protected StateType m_eState;
    public StateType State {
        get { return m_eState; }
    }
    protected ActionType m_eAction;
    public ActionType Action {
        get { return m_eAction; }
    }
    protected JudgeType m_eJudge;
    public JudgeType Judge {
        get { return m_eJudge; }
    }
    protected ReactionType m_eReaction;
    public ReactionType Reaction {
        // Anything higher than 0.3 on y counts as airborne whatever reaction is stored, so OnHit
        // filters hits on a jumping target by the eAir rules.
        get { return ( transform.position.y > 0.3f ) ? ReactionType.eAir : m_eReaction; }
    }

    /// <summary>
    /// OnReset sets this to true at once only when the animation's SkipTime is zero or less;
    /// otherwise it stays false until the skip animation event reaches OnSkip.
    /// </summary>
    protected bool m_bSkip = true;
    public bool Skipped {
        get { return m_bSkip; }
    }

    public bool Grounded {
        get { return m_rController.isGrounded; }
    }

    /// <summary>
    /// Only idle, move and block accept new input; CompController and CompCombo test this before
    /// starting movement or combos.
    /// </summary>
    public bool Controllable {
        get {
            return ( m_eState == StateType.eIdle ) ||
                   ( m_eState == StateType.eMove ) ||
                   ( m_eState == StateType.eBlock );
        }
    }

    /// <summary>
    /// Only the break-fall and break-lie reactions count, letting a combo interrupt getting up.
    /// </summary>
    public bool Breakable {
        get {
            return ( m_eState == StateType.eReaction ) && 
                   ( ( m_eReaction == ReactionType.eBreakFall ) || 
                     ( m_eReaction == ReactionType.eBreakLie ) );
        }
    }

    public bool Skippable {
        get { return ( Skipped == true ) && ( Grounded ); }
    }

    protected override void AddMessageListener() {
        m_rOwner.AddMessageListener( "CompCombat.Hit", Hit );
        m_rOwner.AddMessageListener( "CompCombat.Struck", Struck );
    }

    protected override void Awake() {
        base.Awake();
        int iAnimTid = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
        // m_rAnimDict is keyed by animation name and is indexed by OnReset and by every
        // animation-event handler below.
        m_rAnimDict = Singleton<TableSystem>.Ref.AnimTable[iAnimTid].AnimDict;
        m_rController = gameObject.GetComponent<CharacterController>();
    }

    protected int m_iUpgradeLv;
    /// <summary>
    /// A local player takes the stored upgrade level for its actor, and an NPC takes a level from
    /// the stage tier. A remote player or an NPC beyond tier 2 keeps the current value, which is 0
    /// on a fresh component. Hit later uses this as an index into UpgradeTable.
    /// </summary>
    protected void OnEnable() {
        switch( m_rOwner.Type ) {
        case ActorType.ePlayer:
            if( isLocalPlayer == true )
                m_iUpgradeLv = Singleton<UserData>.Ref.UpgradeLevel[m_rOwner.TableId];
            break;
        case ActorType.eNpc:
            // Integer division gives the tier: StageCount below STAGE_COUNT gives 0, up to twice
            // STAGE_COUNT gives 1 and level 20, the next band gives 2 and level 25.
            switch( Singleton<RoundData>.Ref.StageCount / Constant.STAGE_COUNT ) {
            case 0:
                m_iUpgradeLv = 0;
                break;
            case 1:
                m_iUpgradeLv = 20;
                break;
            case 2:
                m_iUpgradeLv = 25;
                break;
            }
            break;
        }
    }

    protected void Start() {
        m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>( CompType.eAnimator );
        // OnReset runs for every animation the animator starts, which keeps State and Reaction in
        // step with what is playing.
        m_rCompAnimator.OnDispatch += OnReset;

        CompEvent rCompEvent = m_rOwner.GetComponent<CompEvent>( CompType.eEvent );
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eAnimSkip ] += OnSkip;
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eAnimLink ] += OnLink;
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eHit ] += OnHit;
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eReaction ] += OnReaction;
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eHadoken ] += OnHadoken;
    }

    /// <summary>
    /// When the new animation has no hits, Action and Judge keep the previous animation's values.
    /// Reaction falls back to sit or stand by the animation name.
    /// </summary>
    public void OnReset ( string strAnimName ) {
        Anim rAnim = m_rAnimDict [ strAnimName ];
        m_eState = rAnim.State;
        if ( rAnim.Hit.Count > 0 ) {
            m_eAction = rAnim.Hit [ 0 ].Action;
            m_eJudge = rAnim.Hit [ 0 ].Judge;
        }
        if ( rAnim.Reaction.Count > 0 ) {
            m_eReaction = rAnim.Reaction [ 0 ].Type;
        } else {
            m_eReaction = CombatHelper.Sit( strAnimName ) ?
                ReactionType.eSit : ReactionType.eStand;
        }
        m_bSkip = ( rAnim.SkipTime <= 0.0f );

        // The animation's fury point cost is paid when it starts; CompCombo's GetActionNameByKey
        // refuses combos whose cost exceeds the current FP.
        if ( rAnim.FuryPoint > 0.0f )
            Singleton<MessageSystem>.Ref.SendMessage( "CompParam.Sub", m_rOwner.Id, m_rOwner.Id, new object [] { CompParam.ParamType.eFp, rAnim.FuryPoint } );

        // Movement is halted on every animation except an action whose first reaction is eAir, so
        // airborne attacks keep their motion.
        if ( m_eState != StateType.eAction || m_eReaction != ReactionType.eAir )
            Singleton<MessageSystem>.Ref.SendMessage( "CompMove.Stop", m_rOwner.Id, m_rOwner.Id, false );

        // Once the fighter is neither reacting nor held, the combo count on the opponent's
        // CompScore is reset to 0.
        if ( m_eState != StateType.eReaction && m_eState != StateType.eHold ) {
            Actor rTargetActor = ( isLocalPlayer == true ) ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;
            Singleton<MessageSystem>.Ref.SendMessage( "CompScore.ComboCount", m_rOwner.Id, rTargetActor.Id, 0 );
        }
    }

    public void OnSkip ( AnimationEvent rEvent ) {
        m_bSkip = true;
    }

    public void OnLink ( AnimationEvent rEvent ) {
        // Only NPCs react here: an action animation reaching its link point pops the behavior's
        // action, and after Dash_Avoid the behavior is asked to choose again.
        if ( m_rOwner.Type == ActorType.eNpc ) {
            if ( m_eState == StateType.eAction ) {
                Singleton<MessageSystem>.Ref.SendMessage( "CompBehavior.Action_Pop", m_rOwner.Id, m_rOwner.Id );
            }
            if ( m_rCompAnimator.AnimName == "Dash_Avoid"  ) {
                Singleton<MessageSystem>.Ref.SendMessage( "CompBehavior.Behave", m_rOwner.Id, m_rOwner.Id );
            }
        }
    }

    public void OnHit ( AnimationEvent rEvent ) {
        // Prevent called in remote player
        if ( hasAuthority == false ) {
            return;
        }
        // Prevent entered in tutorial
        if ( Singleton<RoundData>.Ref.Round != RoundType.eFight ) {
            return;
        }

        // ---*--- Get Hit Properties ---*---
        string strAnimName = rEvent.stringParameter;
        // The event carries the animation name and the index into that animation's Hit list.
        int iHitIndex = rEvent.intParameter;
        Anim rAnim = m_rAnimDict [ strAnimName ];
        Hit rHit = rAnim.Hit [ iHitIndex ];
        // Action and Judge are recorded even when the hit then misses.
        m_eAction = rHit.Action;
        m_eJudge = rHit.Judge;

        // ---*--- Check Range ---*---
        Actor rTargetActor = ( isLocalPlayer == true ) ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;
        Vector3 rPos = transform.position;
        Vector3 rTargetPos = rTargetActor.transform.position;;
        // A positive x scale means the attacker faces right, so the target must not be to its
        // left; a target behind the attacker is never hit.
        if ( transform.localScale.x > 0.0f ) {
            if ( rPos.x > rTargetPos.x )
                return;
        } else {
            if ( rPos.x < rTargetPos.x )
                return;
        }
        // Example: attacker at x 1, target at x 2.5, RangeH 2 gives fH 1.5, inside range; the
        // vertical gap is checked the same way against RangeV.
        float fH = Mathf.Abs( rPos.x - rTargetPos.x );
        float fV = Mathf.Abs( rPos.y - rTargetPos.y );
        if ( fH > rHit.RangeH || fV > rHit.RangeV ) {
            return;
        }

        CompCombat cComCombat = rTargetActor.GetComponent<CompCombat>( CompType.eCombat );
        // Each reaction accepts only some hits: sitting ignores low hits, avoiding is hit only by
        // grabs, lying or breaking only by tramples, and air by anything except grabs and low
        // hits. Unbeatable ignores every hit; other reactions are not filtered.
        switch ( cComCombat.Reaction ) {
        case ReactionType.eSit:
            if ( rHit.Judge == JudgeType.eLow )
                return;
            break;
        case ReactionType.eAvoid:
            if ( rHit.Action != ActionType.eGrab )
                return;
            break;
        case ReactionType.eLie:
        case ReactionType.eBreakFall:
        case ReactionType.eBreakLie:
            if ( rHit.Action != ActionType.eTrample )
                return;
            break;
        case ReactionType.eAir:
            if ( ( rHit.Action == ActionType.eGrab ) || ( rHit.Judge == JudgeType.eLow ) )
                return;
            break;
        case ReactionType.eUnbeatable:
            return;
        }

        CompAnimator cComAnimator = rTargetActor.GetComponent<CompAnimator>( CompType.eAnimator );
        // Blocking is read from the target's current animation name; a grab always breaks it, a
        // standing block fails against low hits and a sitting block against middle hits.
        bool bBlockStand = CombatHelper.BlockStand( cComAnimator.AnimName ); 
        bool bBlockSit = CombatHelper.BlockSit( cComAnimator.AnimName );
        bool bBlock = ( bBlockStand || bBlockSit );
        if ( bBlock == true ) {
            if ( rHit.Action == ActionType.eGrab )
                bBlock = false;
            if ( bBlockStand && ( rHit.Judge == JudgeType.eLow ) )
                bBlock = false;
            if ( bBlockSit && ( rHit.Judge == JudgeType.eMiddle ) )
                bBlock = false;
        }

        // A grab landing from more than 1 unit away pulls the target to one forward unit in front
        // of the attacker, keeping the target's own y and z.
        if ( ( rHit.Action == ActionType.eGrab ) && ( fH > 1.0f ) ) {
            Vector3 rForward = m_rOwner.GetComponent<CompFlip>( CompType.eFlip ).Forward;
            rTargetActor.transform.position = new Vector3( rPos.x + rForward.x, rTargetPos.y, rTargetPos.z );
        }

        // ---*--- Sync Cross Fade ---*---
        if ( string.IsNullOrEmpty( rAnim.LinkName ) == false ) {
            Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, rAnim.LinkName );
        }

        // ---*--- Do Hit ---*---
        Hit( new object [] { strAnimName, iHitIndex, rTargetActor, bBlock } );
    }

    public void OnReaction ( AnimationEvent rEvent ) {
        // ---*--- Get Hit Properties ---*---
        string strAnimName = rEvent.stringParameter;
        int iReactionIndex = rEvent.intParameter;
        Anim rAnim = m_rAnimDict [ strAnimName ];
        Reaction rReaction = rAnim.Reaction [ iReactionIndex ];
        m_eReaction = rReaction.Type;

        // On a break reaction the player is handed a chance to skip into a continuous combo, and
        // an NPC gets to choose a behavior right away.
        if ( m_eReaction == ReactionType.eBreakFall || m_eReaction == ReactionType.eBreakLie ) {
            switch ( m_rOwner.Type ) {
            case ActorType.ePlayer:
                Singleton<MessageSystem>.Ref.SendMessage( "CompCombo.SkipCombo", m_rOwner.Id, m_rOwner.Id );
                break;
            case ActorType.eNpc:
                Singleton<MessageSystem>.Ref.SendMessage( "CompBehavior.Behave", m_rOwner.Id, m_rOwner.Id );
                break;
            }
        }
    }

    /// <summary>
    /// The event's string and int give the animation and its Hadoken index; the pooled projectile
    /// appears at the fighter's position and receives owner, info, animation name and index through
    /// OnParam.
    /// </summary>
    public void OnHadoken ( AnimationEvent rEvent ) {
        // ---*--- Get Hadoken Info ---*---
        string strAnimName = rEvent.stringParameter;
        int iHadokenIndex = rEvent.intParameter;
        Anim rAnim = m_rAnimDict [ strAnimName ];
        Hadoken rHadokenInfo = rAnim.Hadoken [ iHadokenIndex ];
        // ---*--- Get Hadoken Table ---*---
        TableSystem rTableSys = Singleton<TableSystem>.Ref;
        HadokenRecord rHadokenRecord = rTableSys.HadokenTable [ rHadokenInfo.Tid ];
        // ---*--- Get Hadoken ---*---
        GameObject rHadokenObj = Singleton<ObjectPool>.Ref.Pop( rHadokenRecord.Prefab, transform.position );
        // ---*--- Init Hadoken ---*---
        rHadokenObj.SendMessage( "OnParam", new object [] { m_rOwner, rHadokenInfo, strAnimName, iHadokenIndex } );
    }

    /// <summary>
    /// Expects an object array of animation name, hit index, target Actor and block flag, in that
    /// order; other types fail the casts.
    /// </summary>
    public void Hit ( object rParam ) {
        object[] rParams = rParam as object[];
        string strAnimName = ( string )rParams [ 0 ];
        int iHitIndex = ( int )rParams [ 1 ];
        Actor rTargetActor = ( Actor )rParams [ 2 ];
        bool bBlock = ( bool )rParams [ 3 ];

        // ---*--- Get Hit Properties ---*---
        TableSystem rTableSys = Singleton<TableSystem>.Ref;
        Anim rAnim = rTableSys.AnimTable [ rTableSys.ActorTable [ m_rOwner.TableId ].AnimTid ].AnimDict [ strAnimName ];
        Hit rHit = rAnim.Hit [ iHitIndex ];
        // Power is a percentage bonus: Damage 10 with Power 20 gives 10 × 1.2 = 12.
        float fDamage = ( rHit.Damage * ( 1.0f + ( rTableSys.UpgradeTable[ m_iUpgradeLv ].Power * 0.01f ) ) );
        // A hit with its own reaction name uses it; otherwise CombatHelper derives one from the
        // action, the target's reaction and animation, and the block flag.
        string strReaction = ( string.IsNullOrEmpty( rHit.Reaction ) == true ) ?
            CombatHelper.Reaction( rHit.Action, rTargetActor.GetComponent<CompCombat>( CompType.eCombat ).Reaction, rTargetActor.GetComponent<CompAnimator>( CompType.eAnimator ).AnimName, bBlock ) : rHit.Reaction;

        // The damage is applied locally first, then replayed on the other clients; RpcHit skips
        // the authoritative instance so this one does not apply it twice.
        ComHit( rHit, rTargetActor.Id, fDamage, strReaction, bBlock );

        CmdHit( strAnimName, iHitIndex, rTargetActor.Id, fDamage, strReaction, bBlock );
    }

    /// <summary>
    /// Runs on the server and relays the hit to every client; the target travels as an id because
    /// only serializable values are sent.
    /// </summary>
    [Command]
    public void CmdHit( string strAction, int iHitIndex, int iTargetId, float fDamage, string strReaction, bool bBlock ) {
        RpcHit( strAction, iHitIndex, iTargetId, fDamage, strReaction, bBlock );
    }

    [ClientRpc]
    public void RpcHit( string strAction, int iHitIndex, int iTargetId, float fDamage, string strReaction, bool bBlock ) {
        if ( hasAuthority == true ) {
            return;
        }
        ComHit( m_rAnimDict [ strAction ].Hit [ iHitIndex ], iTargetId, fDamage, strReaction, bBlock );
    }

    /// <summary>
    /// Blocked hits give the attacker a flat 5 FP and no score; unblocked hits give FP and score
    /// equal to the damage plus the hit sound and each effect.
    /// </summary>
    public void ComHit ( Hit rHit, int iTargetId, float fDamage, string strReaction, bool bBlock ) {
        // ---*--- Send To Get Struck ---*---
        Singleton<MessageSystem>.Ref.SendMessage( "CompCombat.Struck", m_rOwner.Id, iTargetId, new object [] { fDamage, strReaction, bBlock } );

        // ---*--- Add FP ---*---
        Singleton<MessageSystem>.Ref.SendMessage( "CompParam.Add", m_rOwner.Id, m_rOwner.Id, new object [] { CompParam.ParamType.eFp, bBlock? 5.0f : fDamage } );
        Singleton<MessageSystem>.Ref.SendMessage( "CompScore.Add", m_rOwner.Id, m_rOwner.Id, bBlock? 0.0f : fDamage );

        if ( bBlock == false ) {
            // ---*--- Play HitSound ---*---
            Singleton<MessageSystem>.Ref.SendMessage( "CompSound.Sound", m_rOwner.Id, m_rOwner.Id, rHit.Sound );
            // ---*--- Spawn HitSfx ---*---
            foreach ( Sfx rSfxInfo in rHit.Sfx ) {
                Singleton<MessageSystem>.Ref.SendMessage( "CompActor.Sfx", m_rOwner.Id, m_rOwner.Id, rSfxInfo );
            }
        }
    }

    /// <summary>
    /// Runs on the struck fighter, reading damage, reaction name and block flag from the array
    /// ComHit sends.
    /// </summary>
    public void Struck ( object rParam ) {
        object[] rParams = rParam as object [];
        float fDamage = ( float )rParams [ 0 ];
        string strReaction = ( string )rParams [ 1 ];
        bool bBlock = ( bool )rParams [ 2 ];

        // ---*--- Reaction Begin ---*---
        Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.CrossFade", m_rOwner.Id, m_rOwner.Id, strReaction );

        // ---*--- Add FP ---*---
        Singleton<MessageSystem>.Ref.SendMessage( "CompParam.Add", m_rOwner.Id, m_rOwner.Id, new object [] { CompParam.ParamType.eFp, bBlock? 5.0f : ( fDamage * 2.0f ) } );

        if ( bBlock == false ) {
            // ---*--- Consume Health ---*---
            Singleton<MessageSystem>.Ref.SendMessage( "CompParam.Sub", m_rOwner.Id, m_rOwner.Id, new object [] { CompParam.ParamType.eHp, fDamage } );
        }
    }
}
