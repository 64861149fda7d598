/*
 * Waits each frame until the Facebook SDK reports it is initialized, then starts one asynchronous
 * load of MainScene. The operation's progress fills a texture under a localized label.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using LitJson;
using System.Collections.Generic;

public class LoadingScene : MonoBehaviour {

	//能否开始加载数据.
	private bool isLoading = false;
	private GameObject btnOKObj;

	private GameObject logoObj;

    private GameObject progressObj;
    private UITexture progressBar;
    private UILabel labelLoadScene;
    private AsyncOperation async;
    private int progress = 0;


	void Start () {
		progressObj = GameObject.Find("UI Root/Camera/progress/Fg");
		progressBar = progressObj.GetComponent<UITexture>();
		progressBar.fillAmount = 0;
		labelLoadScene = GameObject.Find("UI Root/Camera/progress/labelLoadScene").GetComponent<UILabel>();
        labelLoadScene.text = Singleton<LanguageManager>.Instance.getValue("正在加載場景... ");
	}

    void Update()
    {
        // isLoading latches, so the coroutine starts only once even though FB.IsInitialized stays
        // true on later frames.
        if (FB.IsInitialized && !isLoading)
        {
            isLoading = true;
            StartCoroutine(loadScene());
        }
        // async stays null until the load begins, so the bar keeps the zero set in Start.
        if (async != null)
        {
            progressBar.fillAmount = async.progress;
        }
    }

	void changeValue(float value) {
		progressBar.fillAmount = value;
	}

	public void OnClick() {
		Application.LoadLevel("MainScene");
	}

    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync("MainScene");
        yield return async;
    }
}
