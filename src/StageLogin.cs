/*
 * Entry stage that initializes the game systems, data stores, pools, preference store, platform,
 * ads and social system in Awake, in the order listed; Start does nothing.
 */
using UnityEngine;


public class StageLogin : StageBase
{
    // ------------------------------------------------------

    protected override void
    Awake()
    {
        base.Awake();

        // Tables are set up first; SoundSystem's play methods later read their sound records from
        // TableSystem.
        Singleton<TableSystem>.Ref.Init();
        Singleton<MessageSystem>.Ref.Init();
        Singleton<ActorSystem>.Ref.Init();
        Singleton<PurchaseSystem>.Ref.Init();
        Singleton<SoundSystem>.Ref.Init();
        Singleton<RoundData>.Ref.Init();

        ActorData.Ref.Init();
        UserData.Ref.Init();
        ScoreData.Ref.Init();
        Singleton<ObjectPool>.Ref.Init();
        Singleton<PanelPool>.Ref.Init();
        Singleton<Blackboard>.Ref.Init();
        
        EncryptPrefs.Ref.Init();

        Platform.Ref.Init();
        Admob.Ref.Init();

        Singleton<SocialSystem>.Ref.Init();
    }

    // ------------------------------------------------------

    protected void
    Start()
    {
    }
}
