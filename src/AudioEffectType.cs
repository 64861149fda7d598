/// <summary>
/// Kinds of audio effect; None, listed first, is the zero value.
/// </summary>
public enum AudioEffectType {
	None,
	Normal,
	WaterWave,
	Stamp
}
