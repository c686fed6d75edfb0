/// <summary>
/// SoundTable ids of the interface sounds.
/// </summary>
public enum SfxType
{
	eSystemOne	= 1,
	eEtc1		= 6,
	eEtc6		= 7,
}
