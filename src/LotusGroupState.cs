/// <summary>
/// Season stage of a lotus group prefab; heads and tails take None.
/// </summary>
public enum LotusGroupState {
	None,
	SpringEasy,
	SpringHard,
	Summer,
	Autumn,
	Winter,
	WinterLate
}
