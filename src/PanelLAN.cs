/*
 * Starts a two-player local versus match as host or as joining client. It then shows PanelLoading,
 * whose cancel stops networking and returns the loading panel to the pool.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PanelLAN : PanelBase 
{
    //=====================================================================================
    public void OnServer()
	{
		OnClose();

        RoundData.Ref.Mode = ModeType.eVersus;
        // Min and max players are both set to 2, the same in both roles.
        NetworkSystem.Ref.maxPlayers = NetworkSystem.Ref.minPlayers = 2;
        // Broadcast starts with true here and false in OnClient, and only this path calls
        // StartHost.
        NetworkSystem.Ref.StartBroadcast(true);
        NetworkSystem.Ref.StartHost();


        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelLoading");
            rPanel.GetComponent<PanelLoading>().SetParam(()=> 
            {
                // Cancel stops whichever role was started and then dismisses the loading screen.
                NetworkSystem.Ref.Stop();
                PanelPool.Ref.Push(PanelPool.Ref.Get("PanelLoading"));
            });
	}

	//=====================================================================================
	public void OnClient()
	{
		OnClose();

        RoundData.Ref.Mode = ModeType.eVersus;
        NetworkSystem.Ref.maxPlayers = NetworkSystem.Ref.minPlayers = 2;
        NetworkSystem.Ref.StartBroadcast(false);

        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelLoading");
            rPanel.GetComponent<PanelLoading>().SetParam(()=> 
            {
                NetworkSystem.Ref.Stop();
                PanelPool.Ref.Push(PanelPool.Ref.Get("PanelLoading"));
            });
	}

    //=======================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
        SoundSystem.Ref.PlaySfx(0);
    }
}
