/// <summary>
/// Game states; None, listed first, is the zero default value.
/// </summary>
public enum GameState {
	None,
	Playing,
	Pause,
	Resume,
	RightGuide,
	LeftGuide,
	GameOver
}
