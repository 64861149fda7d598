/// <summary>
/// Twelve states: a head, body and tail for each of four seasons, in order.
/// </summary>
public enum SeasonState {
	SpringHead,
	Spring,
	SpringTail,
	SummerHead,
	Summer,
	SummerTail,
	AutumnHead,
	Autumn,
	AutumnTail,
	WinterHead,
	Winter,
	WinterTail
}
