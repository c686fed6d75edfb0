/*
 * Turns input keys into movement animations and combo input for its fighter. KeyDown flips each
 * key to the fighter's facing. When the combat state allows control, it cross-fades to a movement,
 * crouch, block or idle animation, then forwards every key except eNone to CompCombo. Block keeps
 * a bit mask of held block sources that turns walking backward into blocking.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CompController : CompBase {
    private CrossInput m_rInput;
    private CompAnimator m_rCompAnimator;
    private CompCombat m_rCompCombat;
    private CompFlip m_rCompFlip;
    /// <summary>
    /// Bit mask of block sources now held; any set bit makes the value positive and means blocking.
    /// </summary>
    private int m_iBlock = 0;

    public KeyType LastKey {
        get { return m_rInput.LastKey; }
    }

    public KeyType FlipKey {
        get { return m_rCompFlip.FlipKey( m_rInput.LastKey ); }
    }

    protected override void AddMessageListener() {
        m_rOwner.AddMessageListener( "CompController.KeyDown", KeyDown );
        m_rOwner.AddMessageListener( "CompController.Block", Block );
    }

    protected override void Awake() {
        base.Awake();
		// Input is read from the CrossInput component on the scene object named Stage.
		m_rInput = GameObject.Find( "Stage" ).GetComponent<CrossInput>();
    }

    protected void Start() {
        m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>( CompType.eAnimator );
        m_rCompCombat = m_rOwner.GetComponent<CompCombat>( CompType.eCombat );
        m_rCompFlip = m_rOwner.GetComponent<CompFlip>( CompType.eFlip );
    }

    #region CallBack Function
    public void KeyDown( object rParam ) {
        // After the flip eRight means toward the front: eRight plays Move_Forward, and eLeft walks
        // back or blocks.
        KeyType eKey = m_rCompFlip.FlipKey( ( KeyType )( int )rParam );

        // Sync With Move Trigger
        if ( m_rCompCombat.Controllable == true ) {
            switch ( eKey ) {
            case KeyType.eRight:
                Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Move_Forward" );
                break;
            case KeyType.eRightDown:
                Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Move_Forward_Sit" );
                break;
            case KeyType.eLeft:
                Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, ( m_iBlock > 0 ) ? "Block" : "Move_Backward" );
                break;
            case KeyType.eLeftDown:
                Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Block_Sit" );
                break;
            case KeyType.eDown:
                Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Idle_Sit" );
                break;
            case KeyType.eNone:
                Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Idle" );
                break;
            }
        }

        // Process Combo
        if ( eKey != KeyType.eNone ) {
            Singleton<MessageSystem>.Ref.SendMessage( "CompCombo.AddComboKey", m_rOwner.Id, m_rOwner.Id, eKey );
        }
    }

    /// <summary>
    /// Expects an object array of the block bits and a pressed flag. Example: mask 01, pressing 10
    /// gives 11, and releasing 01 then gives 10.
    /// </summary>
    public void Block ( object rParam ) {
        object[] rParams = rParam as object [];
        bool bPush = ( bool )rParams [ 1 ];
        if ( bPush == true ) {
            m_iBlock |= ( int )rParams [ 0 ];
        } else {
            m_iBlock &= ~( int )rParams [ 0 ];
        }

        // Sync With Block
        if ( m_iBlock > 0 && m_rCompAnimator.AnimName == "Move_Backward" ) {
            Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Block" );
        }
    }
    #endregion CallBack Function
}
