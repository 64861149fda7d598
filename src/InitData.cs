/*
 * Starts an asynchronous load of the scene named LoadScene as soon as this object starts. Each
 * frame, it copies that operation's progress onto a filled texture shown under a localized status
 * label. OnClick instead loads MainScene synchronously.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using LitJson;
using System.Collections.Generic;

public class InitData : MonoBehaviour {

	//能否开始加载数据.
	private bool isLoading = false;
	private GameObject btnOKObj;

	private GameObject logoObj;

    private GameObject progressObj;
    private UITexture progressBar;
    private UILabel labelLoadData;
    private AsyncOperation async;
    private int progress = 0;


	void Start () {
		progressObj = GameObject.Find("UI Root/Camera/progress/fg");
		labelLoadData = GameObject.Find("UI Root/Camera/progress/labelLoadData").GetComponent<UILabel>();
		labelLoadData.text = Singleton<LanguageManager>.Instance.getValue("正在讀取數據... ");
		progressBar = progressObj.GetComponent<UITexture>();
		progressBar.fillAmount = 0;
        // StartCoroutine runs loadScene up to its first yield, so async is assigned before Update
        // first reads it.
        StartCoroutine(loadScene());
	}

    void Update()
    {
        progressBar.fillAmount = async.progress;
    }

	void changeValue(float value) {
		progressBar.fillAmount = value;
	}

	public void OnClick() {
		Application.LoadLevel("MainScene");
	}

    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync("LoadScene");
        yield return async;
    }
}
