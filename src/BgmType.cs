/// <summary>
/// SoundTable ids of the background music.
/// </summary>
public enum BgmType
{
	eMainLobby0	= 70,
}
