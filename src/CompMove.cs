using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Moves the actor through its CharacterController under gravity: the eMove and eStop events
/// start and end a Move of the anim table, and walking anims walk at their first Move's speed.
/// </summary>
public class CompMove : CompBase
{
    #region Field
    private const float GRAVITY = 20.0f;

    private Dictionary<string, Anim> m_rAnimDict;
    private CharacterController m_rController;
    private CompAnimator m_rCompAnimator;
    private CompFlip m_rCompFlip;
    private Move m_rMove;
    private Vector3 m_rVelocity = Vector3.zero;
    #endregion

    #region Method
    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompMove.Stop", Stop);
        m_rOwner.AddMessageListener("CompMove.Push", Push);
    }

    protected override void Awake()
    {
        base.Awake();

        int iAnimTid = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
        m_rAnimDict = Singleton<TableSystem>.Ref.AnimTable[iAnimTid].AnimDict;
        m_rController = gameObject.GetComponent<CharacterController>();
    }

    protected void OnEnable()
    {
        m_rMove = null;
        m_rVelocity = Vector3.zero;
    }

    protected void Start()
    {
        m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>(CompType.eAnimator);
        m_rCompFlip = m_rOwner.GetComponent<CompFlip>(CompType.eFlip);

        CompEvent rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
        rCompEvent.OnDispatch[(int)CompEvent.EventType.eMove] += OnMove;
        rCompEvent.OnDispatch[(int)CompEvent.EventType.eStop] += OnStop;
    }

    protected void Update()
    {
        // Walking anims get no events; they walk while they play.
        Anim rAnim = m_rAnimDict[m_rCompAnimator.AnimName];
        if (rAnim.State == StateType.eMove && rAnim.Move.Count > 0)
        {
            m_rVelocity.x = m_rCompFlip.Forward.x * rAnim.Move[0].Speed;
        }

        if (m_rController.isGrounded == true && m_rVelocity.y < 0.0f)
        {
            m_rVelocity.y = 0.0f;
        }
        m_rVelocity.y -= ((m_rMove != null && m_rMove.Gravity > 0.0f) ? m_rMove.Gravity : GRAVITY) * Time.deltaTime;

        m_rController.Move(m_rVelocity * Time.deltaTime);
    }
    #endregion

    #region Callback
    public void OnMove(AnimationEvent rEvent)
    {
        m_rMove = m_rAnimDict[rEvent.stringParameter].Move[rEvent.intParameter];
        m_rVelocity.x = m_rCompFlip.Forward.x * m_rMove.Speed;
        // A Move without JumpSpeed keeps the current rise or fall.
        if (m_rMove.JumpSpeed != 0.0f)
        {
            m_rVelocity.y = m_rMove.JumpSpeed;
        }
    }

    public void OnStop(AnimationEvent rEvent)
    {
        Stop(null);
    }

    /// <summary>
    /// Ends the horizontal move; a rise or fall goes on under gravity.
    /// </summary>
    public void Stop(object rParam)
    {
        m_rMove = null;
        m_rVelocity.x = 0.0f;
    }

    /// <summary>
    /// rParam is a Vector3 nudge that moves the actor at once, so a grounded one leaves the floor.
    /// </summary>
    public void Push(object rParam)
    {
        m_rController.Move((Vector3)rParam);
    }
    #endregion
}
