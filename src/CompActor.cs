/*
 * Networked actor component that links an actor to its animation table, body bones, spawn point
 * and UI panel, and spawns effects. Awake reads the animation dictionary and bone transforms,
 * OnEnable places the actor and finds its panel, and Start hooks animation events. Owner messages
 * also reach Sfx and Win. The host's actor uses the Player spawn and panel and the client's actor
 * uses the Target ones, on both machines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class CompActor : CompBase
{
    #region Field
    /// <summary>
    /// Animation entries by name, read from the table in Awake; OnSfx looks animation events up
    /// here.
    /// </summary>
    private Dictionary<string, Anim> m_rAnimDict;
    /// <summary>
    /// Bone or root transform for each body part; the opponent's Sfx reads it through Parts.
    /// </summary>
    private Dictionary<PartType, Transform> m_rPartDict = new Dictionary<PartType, Transform>();
    private PanelActor m_rPanelActor;
    private int m_iWinCount;
    #endregion

    #region Property
    public Dictionary<PartType, Transform> Parts
    {
        get { return m_rPartDict; }
    }

    public int WinCount
    {
        get { return m_iWinCount; }
    }
    #endregion

    #region Method
    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompActor.Sfx", Sfx);
        m_rOwner.AddMessageListener("CompActor.Win", Win);
    }

    protected override void Awake()
    {
        base.Awake();

        int iAnimTid = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
        m_rAnimDict = Singleton<TableSystem>.Ref.AnimTable[iAnimTid].AnimDict;

        foreach (PartType ePart in System.Enum.GetValues(typeof(PartType)))
        {
            switch (ePart)
            {
                case PartType.eRightHand:
                    m_rPartDict.Add(ePart, ScriptHelper.GetTransformByName(gameObject, "Bip01 R Hand"));
                    break;
                case PartType.eLeftHand:
                    m_rPartDict.Add(ePart, ScriptHelper.GetTransformByName(gameObject, "Bip01 L Hand"));
                    break;
                case PartType.eRightFoot:
                    m_rPartDict.Add(ePart, ScriptHelper.GetTransformByName(gameObject, "Bip01 R Foot"));
                    break;
                case PartType.eLeftFoot:
                    m_rPartDict.Add(ePart, ScriptHelper.GetTransformByName(gameObject, "Bip01 L Foot"));
                    break;
                case PartType.eFloor:
                    m_rPartDict.Add(ePart, transform);
                    break;
            }
        }
    }

    protected void OnEnable()
    {
        GameObject rSpawn = null;
        GameObject rPanel = null;
        // On the host the local actor takes the Player side, and on a client the local actor takes
        // the Target side.
        if (isServer == true)
        {
            rSpawn = isLocalPlayer == true ?
                GameObject.Find("SpawnPlayer") : GameObject.Find("SpawnTarget");
            rPanel = isLocalPlayer == true ?
                GameObject.Find("PanelPlayer") : GameObject.Find("PanelTarget");
        }
        else
        {
            rSpawn = isLocalPlayer == true ?
                GameObject.Find("SpawnTarget") : GameObject.Find("SpawnPlayer");
            rPanel = isLocalPlayer == true ?
                GameObject.Find("PanelTarget") : GameObject.Find("PanelPlayer");
        }
        transform.position = rSpawn.transform.position;
        m_rPanelActor = rPanel.GetComponent<PanelActor>();
    }

    protected void Start()
    {
        CompEvent rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
        rCompEvent.OnDispatch[(int)CompEvent.EventType.eSfx] += OnSfx;

        // bApply is true exactly for the client-owned actor: the remote one on the host and the
        // local one on a client.
        bool bApply = false;
        if(isServer == true)
        {
            if(isLocalPlayer == false)
            {
                bApply = true;
            }
        }
        else
        {
            if(isLocalPlayer == true)
            {
                bApply = true;
            }
        }
        // When both actors share a table id, only the client-owned actor has every renderer's main
        // texture replaced with the table's Material1 texture.
        if (bApply == true &&
            Singleton<ActorData>.Ref.Player.TableId == Singleton<ActorData>.Ref.Target.TableId)
        {
            Texture rBodyTexture = Singleton<TextureCache>.Ref.Pop(Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].Material1);
            Renderer[] arrRenderer = gameObject.GetComponentsInChildren<Renderer>();
            foreach(var rRenderer in arrRenderer)
            {
                if(rRenderer.material != null)
                {
                    rRenderer.material.mainTexture = rBodyTexture;
                }
            }
        }
    }
    #endregion

    #region Callback
    public void OnSfx(AnimationEvent rEvent)
    {
        // The event's string parameter names the animation, and its int parameter indexes that
        // animation's Sfx list.
        Sfx(m_rAnimDict[rEvent.stringParameter].Sfx[rEvent.intParameter]);
    }

    public void Sfx(object rParam)
    {
        if(rParam == null)
        {
            return;
        }

        Sfx rSfx = (Sfx)rParam;
        Vector3 vecPos = Vector3.zero;
        // A Target of 0 or less anchors the effect to this actor's own part, and a positive Target
        // anchors it to the opponent's part.
        if (rSfx.Target <= 0)
        {
            vecPos = m_rPartDict[rSfx.Part].position;
            // The offset mirrors with facing: OffsetX 0.3 with localScale.x -1 moves x by -0.3.
            vecPos.x += transform.localScale.x > 0.0f ? rSfx.OffsetX : -rSfx.OffsetX;
            vecPos.y += rSfx.OffsetY;
            vecPos.z = -0.6f;
        }
        else
        {
            // The opponent is the ActorData Target for the local actor and the Player for the
            // other one.
            Actor rTarget = isLocalPlayer ==
                true ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;
            vecPos = rTarget.GetComponent<CompActor>(CompType.eActor).Parts[rSfx.Part].position;
            vecPos.x += transform.localScale.x > 0.0f ? rSfx.OffsetX : -rSfx.OffsetX;
            vecPos.y += rSfx.OffsetY;
            vecPos.z = -0.6f;
        }

        GameObject rSfxObject = Singleton<ObjectPool>.Ref.Pop(
            Singleton<TableSystem>.Ref.SfxTable[rSfx.Tid].Prefab, vecPos);
        // The effect copies this actor's x scale so it faces the same way.
        rSfxObject.transform.localScale = new Vector3(
            transform.localScale.x, -1.0f, 1.0f);
    }

    public void Win(object rParam)
    {
        // Clamped to 0..2, so 3 becomes 2 and -1 becomes 0; the panel found in OnEnable shows it
        // except in time-attack mode.
        m_iWinCount = Mathf.Clamp((int)rParam, 0, 2);
        if (Singleton<RoundData>.Ref.Mode != ModeType.eTimeattack)
        {
            m_rPanelActor.ChangeWin(m_iWinCount);
        }
    }
    #endregion
}
