/*
 * Sets up the lobby scene. Awake clears per-match state in the network, message, actor, social,
 * round, pool and blackboard systems. Start shows the stage-in effect, plays the lobby music,
 * places a lobby actor at the scene's spawn point and displays an ad.
 */
using UnityEngine;


public class StageLobby : StageBase
{
    // ------------------------------------------------------

    protected override void
    Awake()
    {
        base.Awake();

        NetworkSystem.Ref.Clear();
        Singleton<MessageSystem>.Ref.Clear();
        Singleton<ActorSystem>.Ref.Clear();
        Singleton<SocialSystem>.Ref.Clear();
        Singleton<RoundData>.Ref.Clear();

        ActorData.Ref.Clear();
        Singleton<ObjectPool>.Ref.Clear();
        Singleton<PanelPool>.Ref.Clear();
        Singleton<Blackboard>.Ref.Clear();
    }

    // ------------------------------------------------------

    protected void
    Start()
    {
        Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageIn");
        
        // The enum value is used directly as the sound table id.
        Singleton<SoundSystem>.Ref.PlayBgm((int)BgmType.eMainLobby0);

        // The scene must contain an object named SpawnActor; GameObject.Find returns null
        // otherwise, and the lines that read its transform cannot run.
        GameObject rActorSpawn = GameObject.Find("SpawnActor");
        
        GameObject rActorPrefab = Singleton<ObjectPool>.Ref.Pop("Prefab/Actor/LobbyActor07",
                                                rActorSpawn.transform.position);
        // Pop takes only a position, so rotation and scale are copied from the spawn marker
        // separately.
        rActorPrefab.transform.rotation = rActorSpawn.transform.rotation;
        rActorPrefab.transform.localScale = rActorSpawn.transform.localScale;

        // admob

        Admob.Ref.Display();
    }
}
