/*
 * Shared holder for the actors in a match: the lobby pair, the selected pair of scene objects, and
 * the in-game player and target. Other code, such as the trigger and input components, reads these
 * through the singleton. The properties pass values straight through with no checks.
 */
using UnityEngine;

public class ActorData : Singleton<ActorData>
{
    private LobbyActor m_rLobbyPlayer;
    private LobbyActor m_rLobbyTarget;

    private GameObject m_rSelectPlayer;
    private GameObject m_rSelectTarget;

    private Actor m_rPlayer;
    private Actor m_rTarget;

    public ActorData() {}
    public LobbyActor LobbyPlayer
    {
        get { return m_rLobbyPlayer; }
        set { m_rLobbyPlayer = value; }
    }

    public LobbyActor LobbyTarget
    {
        get { return m_rLobbyTarget; }
        set { m_rLobbyTarget = value; }
    }

    public GameObject SelectPlayer
    {
        get { return m_rSelectPlayer; }
        set { m_rSelectPlayer = value; }
    }

    public GameObject SelectTarget
    {
        get { return m_rSelectTarget; }
        set { m_rSelectTarget = value; }
    }

    public Actor Player
    {
        get { return m_rPlayer; }
        set { m_rPlayer = value; }
    }

    public Actor Target
    {
        get { return m_rTarget; }
        set { m_rTarget = value; }
    }

    /// <summary>
    /// Drops every stored reference so the next use starts with all six slots null.
    /// </summary>
    public override void Clear()
    {
        m_rLobbyPlayer = null;
        m_rLobbyTarget = null;
        m_rSelectPlayer = null;
        m_rSelectTarget = null;
        m_rPlayer = null;
        m_rTarget = null;
    }
}
