using UnityEngine;
using System;

namespace Facebook.Unity.Example {

	public class FaceBookSDK : MonoBehaviour {

		// The game's page, the one the like button opens.
		private string pageUrl = "https://www.facebook.com/ExampleGamePage/";

		void Awake () {
			// LoadingScene waits for FB.IsInitialized before it loads MainScene.
			if (!FB.IsInitialized) {
				FB.Init();
			}
		}

		public void Share () {
			FB.ShareLink(new Uri(pageUrl), "Tadpole");
		}
	}
}
