using UnityEngine;
using UnityEngine.UI;

public class SceneFadeInOut : MonoBehaviour {

	public float fadeSpeed = 1.5f;
	private int flag = -1;

	private bool sceneStarting = false;
	private bool sceneEnding = false;
	private bool BoolMonkeyKingBorn = false;

	private Image SceneFadeImage;
	private int LevelToLoad;

	void Awake ()
	{
		SceneFadeImage = GetComponent<Image>();
	}
	
	/// <summary>
	/// Each flag advances its fade by one step per frame until its threshold clears it.
	/// </summary>
	void Update () {
		if(sceneStarting) {
			StartScene();
		}
		if(sceneEnding) {
			EndScene(LevelToLoad);
		}
		if(BoolMonkeyKingBorn) {
			SceneToWhite();
		}
	}

	void FadeToClear ()
	{
		// Lerp the colour of the texture between itself and transparent.
		SceneFadeImage.color = Color.Lerp(SceneFadeImage.color, Color.clear, fadeSpeed * Time.deltaTime);
	}

	void FadeToBlack ()
	{
		SceneFadeImage.color = Color.Lerp(SceneFadeImage.color, Color.black, fadeSpeed * Time.deltaTime);
	}

	void FadeToWhite() {
		SceneFadeImage.color = Color.Lerp(SceneFadeImage.color, Color.white, fadeSpeed * Time.deltaTime);
	}

	void StartScene() {
		// Fade the texture to clear.
		FadeToClear();
		
		// If the texture is almost clear...
		if(SceneFadeImage.color.a < 0.05f) {
			// ... set the colour to clear and disable the Image.
			SceneFadeImage.color = Color.clear;
			SceneFadeImage.enabled = false;
			sceneStarting = false;
			// Once clear, the current level is loaded again.
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	void EndScene (int level) {
		// Start fading towards black.
		FadeToBlack();
		
		// If the screen is almost black...
		if(SceneFadeImage.color.a >= 0.95f) {
			// ... load the level.
			sceneEnding = false;
			Application.LoadLevel(level);
		}
	}

	void SceneToWhite() {
		FadeToWhite();

		if(SceneFadeImage.color.a >= 0.95f) {
			// The fade stops here, but the image stays white.
			BoolMonkeyKingBorn = false;
		}
	}

	public void MonkeyKingBorn() {
		BoolMonkeyKingBorn = true;
	}

	public void BackToMainMenu() {
		LevelToLoad = 0;
		sceneEnding = true;
	}

	public void FadeSceneOutAndReloadScene() {
		sceneStarting = true;
	}


	/// <summary>
	/// Raises the screen click event.
	///主场景点击场景淡出动画.
	/// </summary>
	public void OnScreenClick () {
		LevelToLoad = 1;
		sceneEnding = true;
	}

	public void OnBackToMainMenuClick () {
		// This loads whatever LevelToLoad holds, 0 unless set earlier.
		sceneEnding = true;
	}
}
