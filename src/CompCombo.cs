/*
 * Turns directional and button keys into combo moves by walking a key-sequence tree built from the
 * combo table. Keys arrive through AddComboKey. With no combo running they gather in
 * m_rCurKeyList, and a complete sequence plays at once if the fighter is controllable or
 * breakable. Once a combo plays, its keys move to m_rAccKeyList and later keys queue until a link
 * or skip animation event. LinkCombo then extends the accumulated sequence, while SkipCombo starts
 * a fresh continuous combo. StopCombo resets every flag and list, and Update drops stale input 0.5
 * seconds after the last matching key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class CompCombo : CompBase {
    #region Private Properties
    protected Dictionary<string, Anim> m_rAnimDict;

    private ComboNode m_rRoot = new ComboNode();

    /// <summary>
    /// m_rAccKeyList holds the keys of the combo now playing and is the prefix that links extend;
    /// m_rCurKeyList holds keys typed since.
    /// </summary>
    private List<KeyType> m_rAccKeyList   = new List<KeyType>();
    private List<KeyType> m_rCurKeyList   = new List<KeyType>();

    private ComboNode m_rCurCombo = null;

    private CompController m_rCompController;
    private CompCombat m_rCompCombat;
    private CompParam m_rCompParam;

    /// <summary>
    /// Start is set while a combo animation runs; Link and Skip record that the link or skip window
    /// has opened, so keys arriving later can still be matched.
    /// </summary>
    private bool m_bComboStart = false;
    private bool m_bComboLink = false;
    private bool m_bComboSkip = false;

    /// <summary>
    /// float.MaxValue means no pending input, so Update's timeout never fires.
    /// </summary>
    private float m_fLastInputTime = float.MaxValue;
    #endregion Private Properties

    #region Unet CallBack
    protected override void AddMessageListener() {
        m_rOwner.AddMessageListener( "CompCombo.AddComboKey", AddComboKey );
        m_rOwner.AddMessageListener( "CompCombo.LinkCombo", LinkCombo );
        m_rOwner.AddMessageListener( "CompCombo.SkipCombo", SkipCombo );
        m_rOwner.AddMessageListener( "CompCombo.StopCombo", StopCombo );
    }

    protected override void Awake() {
        base.Awake();
        // ---*--- Get Anim Table ---*---
        TableSystem rTableSys = Singleton<TableSystem>.Ref;
        int iAnimTid = rTableSys.ActorTable[m_rOwner.TableId].AnimTid;
        m_rAnimDict = rTableSys.AnimTable[iAnimTid].AnimDict;

        // ---*--- Init Combo System ---*---
        foreach( Combo rData in rTableSys.ComboTable[ iAnimTid ].Combo ) {
            AddCombo( rData.ActionName, rData.ReactionName, rData.Continuous, rData.Key );
        }
    }

    protected void Start() {
        m_rCompController = m_rOwner.GetComponent<CompController>( CompType.eController );
        m_rCompCombat = m_rOwner.GetComponent<CompCombat>( CompType.eCombat );
        m_rCompParam = m_rOwner.GetComponent<CompParam>( CompType.eParam );

        CompEvent rCompEvent = m_rOwner.GetComponent<CompEvent>( CompType.eEvent );
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eAnimLink ] += OnLinkCombo;
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eAnimSkip ] += OnSkipCombo;
        rCompEvent.OnDispatch[ ( int )CompEvent.EventType.eAnimEnd ] += OnStopCombo;
    }
    #endregion Unet CallBack

    protected void Update () {
        if( m_rCurKeyList.Count <= 0 ) {
            return;
        }

        // ---*---  Reset Combo Releases 0.5 sec After Last Combo Input   ---*---
        if( Time.time > ( m_fLastInputTime + 0.5f ) && m_bComboStart == false ) {
            if( m_rCurKeyList[ m_rCurKeyList.Count - 1 ] != m_rCompController.FlipKey ) {
                m_rCurKeyList.Clear();
            }
        }
    }

    #region Module
    /// <summary>
    /// Shared prefixes reuse nodes, so a key list that repeats an earlier entry overwrites that
    /// leaf's data; m_bCont is true for any positive iContinuous.
    /// </summary>
    protected void AddCombo( string strActionName, List<ReactionName> rReactionName, int iContinuous, List<KeyType> rKeyList ) {
        ComboNode rCurNode = m_rRoot;
        foreach( KeyType rKey in rKeyList ) {
            rCurNode = rCurNode.AddChild( rKey );
        }

        rCurNode.m_strActionName = strActionName;
        rCurNode.m_rReactionName = rReactionName;
        rCurNode.m_bCont = iContinuous > 0;
        rCurNode.m_bLeaf = true;
    }
    #endregion Module

    #region CallBack Function
    public void OnLinkCombo( AnimationEvent rEvent ) {
        if( m_bComboStart == false ) {
            return;
        }

        // The window opens and any keys already queued are tried at once.
        m_bComboLink = true;
        m_bComboSkip = false;

        LinkCombo( null );
    }

    public void OnSkipCombo( AnimationEvent rEvent ) {
        if( m_bComboStart == false ) {
            return;
        }
        
        m_bComboLink = true;
        m_bComboSkip = true;

        // If LinkCombo plays a combo, PlayCombo empties m_rCurKeyList and the following SkipCombo
        // returns without doing anything.
        LinkCombo( null );

        SkipCombo( null );
    }

    public void OnStopCombo( AnimationEvent rEvent ) {
        // Reaching the end of the animation ends the combo and discards all input.
        StopCombo( null );
    }
    #endregion CallBack Function

    #region Send Message CallBack
    public void AddComboKey( object rObject ) {
        // The boxed key is unboxed as int before the enum cast; CompController sends keys already
        // flipped to the fighter's facing.
        KeyType eKey = (KeyType)( int )rObject;

        if ( m_bComboStart == false ) {
            m_rCurKeyList.Add( eKey );

            // Any prefix of a known combo refreshes the input time, and a complete one plays if
            // the fighter is controllable or breakable.
            if ( IsLinkNode( m_rCurKeyList ) == true ) {
                // ---*--- Play Animation ---*---
                if ( IsLeafNode( m_rCurKeyList ) == true ) {
                    if ( m_rCompCombat.Controllable || m_rCompCombat.Breakable ) {
                        PlayCombo( m_rCurKeyList );
                    }
                }

                // ---*--- Update Combo Input Time ---*---
                m_fLastInputTime = Time.time;
            } else {
                // A sequence that matches nothing restarts from its newest key: [Down, Right] with
                // no such path is cleared and Right is re-added alone. A single unmatched key
                // stays until timeout.
                if ( m_rCurKeyList.Count > 1 ) {
                    StopCombo( eKey );
                }
            }
        } else {
            m_rCurKeyList.Add( eKey );
            // ---*--- Early Link ---*---
            if ( m_bComboLink == true ) {
                LinkCombo( null );
            }
            // ---*--- Early Skip ---*---
            if ( m_bComboSkip == true ) {
                SkipCombo( null );
            }
        }
    }

    // ---*--- eHit/eBlock Event ---*---
    public void LinkCombo( object rParam ) {
        if ( m_rCurKeyList.Count <= 0 ) {
            return;
        }

        List<KeyType> rTempKeyList = null;
        // Every start index i is tried, appending the queued keys from i onward to the playing
        // combo's keys. Example: accumulated [A], queued [X, B] and a combo A-B: i = 0 gives [A,
        // X], no path, so i = 1 gives [A, B], a leaf, which plays. The first leaf found ends the
        // search.
        for ( int i = 0; i < m_rCurKeyList.Count; i++ ) {
            rTempKeyList = new List<KeyType>( m_rAccKeyList );
            // ---*--- Link Longest Combo Of Key List ---*---
            for ( int j = i; j < m_rCurKeyList.Count; j++ ) {
                rTempKeyList.Add( m_rCurKeyList [ j ] );

                if ( IsLinkNode( rTempKeyList ) == false ) {
                    break;
                }

                if ( IsLeafNode( rTempKeyList ) == true ) {
                    PlayCombo( rTempKeyList );
                    return;
                }
            }
        }
    }

    // ---*--- ePlayer/eMove & eIdle Event ---*---
    public void SkipCombo( object rParam ) {
        if ( m_rCurKeyList.Count <= 0 ) {
            return;
        }

        // Unlike LinkCombo this starts from the root, ignoring the playing combo, and plays only a
        // leaf marked continuous; the first leaf found ends the search either way.
        List<KeyType> rTempKeyList = new List<KeyType>();
        for ( int i = 0; i < m_rCurKeyList.Count; i++ ) {
            rTempKeyList.Clear();
            // ---*--- Skip Longest Combo Of Key List ---*---
            for ( int j = i; j < m_rCurKeyList.Count; j++ ) {
                rTempKeyList.Add( m_rCurKeyList [ j ] );

                if ( IsLinkNode( rTempKeyList ) == false ) {
                    break;
                }

                if ( IsLeafNode( rTempKeyList ) == true ) {
                    if ( IsContNode( rTempKeyList ) == true ) {
                        PlayCombo( rTempKeyList );
                    }                    
                    return;
                }
            }
        }
    }

    public void PlayCombo( List<KeyType> rKeyList ) {
        string strActionName = GetActionNameByKey( rKeyList );
        // GetActionNameByKey returns "None" when no action fits; the last key is then re-fed so it
        // can begin a new sequence, unless only one key was given.
        if ( strActionName != "None" ) {
            m_bComboStart = true;
            m_bComboLink = false;
            m_bComboSkip = false;

            // A copy is kept because LinkCombo passes its temporary list in here.
            m_rAccKeyList = new List<KeyType>( rKeyList );
            m_rCurKeyList.Clear();

            Singleton<MessageSystem>.Ref.SendMessage( "CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, strActionName );
        } else {
            StopCombo( ( rKeyList.Count > 1 ) ? ( object )rKeyList [ rKeyList.Count - 1 ] : null );
        }
    }

    public void StopCombo( object rParam ) {
        m_bComboStart = false;
        m_bComboLink = false;
        m_bComboSkip = false;

        m_fLastInputTime = float.MaxValue;

        m_rAccKeyList.Clear();
        m_rCurKeyList.Clear();

        // The passed key restarts input only while the fighter is controllable.
        if ( rParam != null && m_rCompCombat.Controllable ) {
            AddComboKey( rParam );
        }
    }
    #endregion Send Message CallBack

    #region Tools
    // ---*--- Node == nullptr : Key List not Link ---*---
    // ---*--- Node != nullptr : Key List Link, But not means we find the correct Key List, have MORE Combo not Input ---*---
    protected bool IsLinkNode( List<KeyType> rKeyList ) {
        ComboNode rNode = m_rRoot;
        foreach( KeyType rKey in rKeyList ) {
            if ( rNode == null ) {
                break;
            }
            rNode = rNode.FindChild( rKey );
        }
        return ( rNode != null );
    }

    protected bool IsLeafNode( List<KeyType> rKeyList ) {
        ComboNode rNode = m_rRoot;
        foreach( KeyType rKey in rKeyList ) {
            if( rNode == null ) {
                break;
            }
            rNode = rNode.FindChild( rKey );
        }
        return ( rNode != null ) ? rNode.m_bLeaf : false;
    }

    protected bool IsContNode( List<KeyType> rKeyList ) {
        ComboNode rNode = m_rRoot;
        foreach ( KeyType rKey in rKeyList ) {
            if ( rNode == null ) {
                break;
            }
            rNode = rNode.FindChild( rKey );
        }
        return ( rNode != null ) ? rNode.m_bCont : false;
    }

    /// <summary>
    /// The key path must end on a leaf and a target must exist. Normally the leaf's action is used
    /// unless a ReactionName entry matches, where eStand in Target or Player acts as a wildcard.
    /// Example: Target eSit, Player eStand matches whenever the target sits. During a break
    /// reaction only entries naming that reaction as Player count.
    /// </summary>
    protected string GetActionNameByKey( List<KeyType> rKeyList ) {
        Actor rTargetActor = ( isLocalPlayer == true ) ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;
        ComboNode rComboNode = m_rRoot;
        foreach( KeyType rKey in rKeyList ) {
            if ( rComboNode == null ) {
                break;
            }
            rComboNode = rComboNode.FindChild( rKey );
        }
        string strActionName = "None";
        if ( rTargetActor != null && rComboNode != null && rComboNode.m_bLeaf == true ) {
            if ( m_rCompCombat.Reaction != ReactionType.eBreakFall && m_rCompCombat.Reaction != ReactionType.eBreakLie ) {
                strActionName = rComboNode.m_strActionName;
                CompCombat rTargetCombat = rTargetActor.GetComponent<CompCombat>( CompType.eCombat );
                foreach ( ReactionName rData in rComboNode.m_rReactionName ) {
                    if ( rData.Target != ReactionType.eStand && rData.Target != rTargetCombat.Reaction ) {
                        continue;
                    }
                    if ( rData.Player != ReactionType.eStand && rData.Player != m_rCompCombat.Reaction ) {
                        continue;
                    }
                    strActionName = rData.Name;
                    break;
                }
            } else {
                foreach( ReactionName rData in rComboNode.m_rReactionName ) {
                    if ( rData.Player != ReactionType.eStand && rData.Player == m_rCompCombat.Reaction ) {
                        strActionName = rData.Name;
                        break;
                    }
                }
            } 
        }

        // An action whose fury cost exceeds the current FP is refused.
        if ( string.Equals( strActionName, "None" ) == false && m_rAnimDict[ strActionName ].FuryPoint > 0.0f && m_rAnimDict[ strActionName ].FuryPoint > m_rCompParam.GetParamValue( CompParam.ParamType.eFp ) ) {
            strActionName = "None";
        }
        return strActionName;
    }
    #endregion Tools
    #region Helper Class
    /// <summary>
    /// Each node maps a key to its child; a leaf marks a complete combo and may still have children
    /// for longer ones. Non-leaf nodes keep a null reaction list.
    /// </summary>
    protected class ComboNode : Dictionary<KeyType, ComboNode> {
        public string           m_strActionName;
        public List<ReactionName>   m_rReactionName;
        public bool             m_bCont;
        public bool             m_bLeaf;

        public ComboNode() {
            m_strActionName = string.Empty;
            m_rReactionName = null;
            m_bCont = false;
            m_bLeaf = false;
        }

        ~ComboNode() {
            Clear();
        }

        /// <summary>
        /// Returns the existing child so combos with a shared prefix share the path.
        /// </summary>
        public ComboNode AddChild( KeyType eKey ) {
            if( ContainsKey( eKey ) ) {
                return this[eKey];
            }
            ComboNode rChild = new ComboNode();
            Add( eKey, rChild );
            return rChild;
        }

        public ComboNode FindChild( KeyType eKey ) {
            if ( ContainsKey( eKey ) ) {
                return this[ eKey ];
            } 
            return null;
        }
    }
    #endregion Helper Class
}
