/*
 * Drives the role in a 2D runner. While the button is held, the role swings counterclockwise
 * toward leftMaxAngles; on release it swings clockwise back to rightMaxAngles. Each physics step,
 * its velocity is set along headDir at a speed that keeps ramping up. FixedUpdate reads and writes
 * GlobalManager.GloCurrentGameState, so pause, resume, the two guides and play all branch on that
 * shared value. Contacts collect ephemera or, on a lotus or screen edge, end the run, save best
 * records and let UIManager offer a revive or game over. OnRevive restarts play under a timed safe
 * mode shown by iTween alpha tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Polliwog controller.
/// Rotate speed, position.
/// </summary>
public class PolliwogController : MonoBehaviour {

	/// <summary>
	/// Left side swing angle.
	/// Left Max Angles.
	/// </summary>
	public float leftMaxAngles = 60f;
	/// <summary>
	/// Right side swing angle.
	/// Max angle when drawn up.
	/// </summary>
	public float rightMaxAngles = 315f;
	/// <summary>
	/// This property will be gradually increased.
	/// </summary>
	public float forwardMovementSpeed = 0.1F;
	/// <summary>
	/// The const value of forward acceleration.
	/// </summary>
	public float forwardAddSpeed = 0.0001f;
	
	/// <summary>
	/// Ceiling for the slow ramp by forwardAddSpeed, and the value that any press or release in
	/// play cuts a higher speed back to.
	/// </summary>
	public float NormalSpeed = 3.5f;

	public float MinSpeed = 0.3f;

	public float RotateSpeed = 200f;


	public float rotateBackSpeed = 180f;
	private float rotateBackInterSpeed;
	/// <summary>
	/// While playing, speed rises by higherAddSpeed each physics step until it passes this; from
	/// 3.5 that takes 313 steps, about 6.3 s at a 0.02 s fixed step.
	/// </summary>
	private float higherSpeed = 6f;
	private float higherAddSpeed = 0.008f;

	/// <summary>
	///调整速度Control Role speed
	/// </summary>
	private Vector2 polliwogVelocity = Vector2.zero;
	private Vector3 lastMousePos = Vector3.zero;
	
    /// <summary>
    /// Its local position, turned into a world direction by the rigidbody in FixedUpdate, is the
    /// direction of travel.
    /// </summary>
    public Transform headDir;
	private Rigidbody2D rigidbody2D;
	private ParallaxScroll parallax;
	/// <summary>
	/// The get embryo effect.
	/// Get embryo effect object.
	/// </summary>
	private GameObject getEphemeraEffect;
	
	private GUIStyle style;
	private string msg1;
	private Camera mainCamera;

	/// <summary>
	/// The click on the screen effect shows the click effect after clicking on the screen.
	/// 点击屏幕后的效果, 点击时显示点击效果.
	/// </summary>
	private GameObject clickEffect;
	
	private float mainCameraOrthographicSize;
	
	private UILabel labelEphemeraCount;
	
	/// <summary>
	/// The speed change point.
	/// Transform for the left side of the swing point.
	/// </summary>
	private Transform leftPoint;
	/// <summary>
	/// 变速的点.
	///变换到摆动的右侧点.
	/// </summary>
	private Transform rightPoint;
	
	private GameObject addScore;
	/// <summary>
	/// Parent for the right-guide panel, so the panel sits at the UI camera's origin.
	/// </summary>
	private GameObject nguiCameraObj;
	
	/// <summary>
	/// Stays zero until the first Escape press records the time; any later Escape quits.
	/// </summary>
	private float startFadingTime;

	private bool fading;
	/// <summary>
	/// Is rotation.
	/// Flag for the process of retraction.
	/// </summary>
	private bool isRotating;
	/// <summary>
	/// Whether to pause.
	/// Is do not pause, the label.
	/// </summary>
	private bool isPause;
	/// <summary>
	/// The novice guidance tips when game starting.
	/// The game began the novice teaching obj.
	/// </summary>
	private GameObject guideObj;

	/// <summary>
	/// 用于在死亡后重置Role的状态.
	/// </summary>
	private SpriteRenderer roleRenderer;
	
	void Start () {
		nguiCameraObj = GameObject.Find("UI Root/Camera");
		// The role begins at the rest angle that a released button swings back to.
		transform.localRotation = Quaternion.Euler(0, 0, rightMaxAngles);
		// Resets the per-run death count that judgeRevive uses to set the revive price.
		GlobalManager.GloReviveCount = 0;
		labelEphemeraCount = GameObject.Find("UI Root/Camera/ephemeraCount").GetComponent<UILabel>();
		
		parallax = GameObject.Find("ParallaxCamera").GetComponent<ParallaxScroll>();
		// Pivots for the two swing directions: holding turns the role around leftPoint, releasing
		// turns it around rightPoint.
		leftPoint = transform.FindChild("leftPoint");
		rightPoint = transform.FindChild("rightPoint");
		mainCamera = Camera.main;
		GlobalManager.GloCurrentGameState = GameState.Playing;
		style = new GUIStyle();
		style.fontSize =  40;
		style.normal.textColor = Color.red;
		rigidbody2D = GetComponent<Rigidbody2D>();
	}

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			// Converted through the UI camera and set to z 0 before the effect is placed there.
			Vector3 clickPoint = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);

			clickPoint.z = 0f;
			
			clickEffect = Singleton<AssetManager>.Instance.LoadEffect("OnClickWaterWave");
			clickEffect.transform.position = clickPoint;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(startFadingTime == 0) {
				startFadingTime = Time.time;
				fading = true;
			}
			else {
				Application.Quit();
			}
		}
	}
	
	void FixedUpdate () {
		if (Input.GetMouseButtonDown(0)) {
            Vector3 clickPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            clickPoint.z = 0f;
            clickEffect = Singleton<AssetManager>.Instance.LoadEffect("OnClickWaterWave");
            clickEffect.transform.position = clickPoint;
		}
		
		// Pausing only freezes the body; speed, angle and distance updates wait for another state.
		if (GlobalManager.GloCurrentGameState == GameState.Pause) {
			rigidbody2D.isKinematic = true;
		}
		else {
			parallax.offset = transform.position.y;
			// Below NormalSpeed this adds to the Playing ramp, so from 0 the speed climbs 0.0081
			// per step and reaches 3.5 in about 433 steps.
			if(forwardMovementSpeed < NormalSpeed) {
				forwardMovementSpeed += forwardAddSpeed;
			}
			// In Resume nothing moves until a click, which restarts play from speed 0.
			if((GlobalManager.GloCurrentGameState == GameState.Resume) && Input.GetMouseButtonDown(0)) {
				rigidbody2D.isKinematic = false;
				forwardMovementSpeed = 0;
				GlobalManager.GloCurrentGameState = GameState.Playing;
			}

			if(GlobalManager.GloCurrentGameState == GameState.RightGuide) {

				// Holding dismisses the panel and sets Playing, so the Playing branch below also
				// runs in this same step; until the button is held, the body is held still.
				if(Input.GetButton("Fire1")) {
					if(guideObj) {
						Destroy(guideObj);
					}
					guideObj = null;
					rigidbody2D.isKinematic = false;
					GlobalManager.GloCurrentGameState = GameState.Playing;
					// Angles wrap at 360, so the arc from 310 through 0 up to 60 is tested as two
					// ranges.
					if((transform.localEulerAngles.z < leftMaxAngles)
					   || (transform.localEulerAngles.z >= rightMaxAngles - 5f)) {
						transform.Rotate(Vector3.forward, 150f * Time.deltaTime);
					}
					// Clamps an overshoot: at 58 a 3 degree step (150 deg/s over 0.02 s) gives 61,
					// which lies in [60, 70) and snaps to 60.
					if(transform.localEulerAngles.z >= leftMaxAngles) {
						if(transform.localEulerAngles.z < leftMaxAngles+10) {
							transform.localRotation = Quaternion.Euler(0f, 0f, leftMaxAngles);
						}
					}
				}
				else {
					rigidbody2D.velocity = Vector3.zero;
					rigidbody2D.isKinematic = true;
				}

			}
			if(GlobalManager.GloCurrentGameState == GameState.LeftGuide) {
				// The reverse of the right guide: holding keeps the body frozen, and letting go
				// resumes play and starts the swing back.
				if(Input.GetButton("Fire1")) {
					rigidbody2D.velocity = Vector3.zero;
					rigidbody2D.isKinematic = true;
				}
				else {
					rigidbody2D.isKinematic = false;
					GlobalManager.GloCurrentGameState = GameState.Playing;
					if(transform.localEulerAngles.z != rightMaxAngles) {
						rotateBackInterSpeed = rotateBackSpeed + 100f;
						transform.Rotate(Vector3.back, 150f * Time.deltaTime); 
					}
				}
			}

			if(GlobalManager.GloCurrentGameState == GameState.Playing) {
				// Each press or release drops any speed above NormalSpeed back to it, so speed
				// built up between inputs is lost.
				if(Input.GetMouseButtonDown(0) && forwardMovementSpeed > NormalSpeed) {
					forwardMovementSpeed = NormalSpeed; 
				}
				if(Input.GetMouseButtonUp(0) && forwardMovementSpeed > NormalSpeed) {
					forwardMovementSpeed = NormalSpeed;
				}
				// The test is <=, so speed can end one step past higherSpeed, e.g. 5.996 + 0.008 =
				// 6.004.
				if(forwardMovementSpeed <= higherSpeed) {
					forwardMovementSpeed += higherAddSpeed;
				}

				if(Input.GetButton("Fire1")) {
					if((transform.localEulerAngles.z < leftMaxAngles)
					   || (transform.localEulerAngles.z >= rightMaxAngles - 5f)) {
						transform.RotateAround(leftPoint.position, Vector3.forward, 150f * Time.deltaTime);
					}
					if(transform.localEulerAngles.z >= leftMaxAngles) {
						if(transform.localEulerAngles.z < leftMaxAngles+10) {
							transform.localRotation = Quaternion.Euler(0f, 0f, leftMaxAngles);
						}
					}
				}
				else {
					if(transform.localEulerAngles.z != rightMaxAngles) {
						rotateBackInterSpeed = rotateBackSpeed + 100f;
						transform.RotateAround(rightPoint.position, Vector3.back, 150f * Time.deltaTime);
					}
					//The swing is stopped where.
					if(transform.localEulerAngles.z > rightMaxAngles - 5f) {
						// Snaps only inside (310, 315): at 316 a 3 degree clockwise step gives
						// 313, which snaps to 315, so the swing stops at the rest angle.
						if(transform.localEulerAngles.z < rightMaxAngles) {
							rotateBackInterSpeed = 0;
							transform.localRotation = Quaternion.Euler(0f, 0f, rightMaxAngles);
						}
					}
				}
				// Velocity is rebuilt every step from the head direction, so the body moves where
				// the role faces at the current speed.
				polliwogVelocity = rigidbody2D.GetRelativeVector(headDir.localPosition);
				rigidbody2D.velocity = polliwogVelocity.normalized * forwardMovementSpeed;
			}

			// Runs in every non-paused state, including guides and game over.
			UIManager.instance.UpdateRoleDistance(transform.position);
		}
	}

	/// <summary>
	/// Role disappears.
	/// Role death effect.
	/// </summary>
	private void roleDisappear() {
		//摄像头移动.
		Hashtable upArgs = new Hashtable();
		
		upArgs.Add("scale", new Vector3(1.2f, 1.2f, 1));
		upArgs.Add("time", 0.5f);
		upArgs.Add("easetype", iTween.EaseType.easeInOutQuart);
		
		iTween.ScaleTo(gameObject, upArgs);
		
		//Role消失.
		Hashtable upArgs1 = new Hashtable();
		// Fades alpha to 0 over the same 0.5 s as the scaling; iTween then calls destroyRole on
		// this object, passing the object itself.
		upArgs1.Add("amount", 0);
		upArgs1.Add("time", 0.5f);
		upArgs1.Add("easetype", iTween.EaseType.easeInOutQuart);
		upArgs1.Add("oncomplete", "destroyRole");
		upArgs1.Add("oncompleteparams", gameObject);
		upArgs1.Add("oncompletetarget", gameObject);
		
		iTween.FadeTo(gameObject, upArgs1);
	}

	private void destroyRole(GameObject role) {
		Vector3 temp = role.transform.position;
		// With the collider off, the dead role triggers no further contacts.
		role.GetComponent<Collider2D>().enabled = false;
		cameraZooming();
		Vector3 destPos;
		Generator generator = transform.GetComponent<Generator>();

		AudioManager.PlayAudioEffect("S07 End A");
		// Moves each child of every generator object 2 units over 1 s, along the direction from
		// that child toward the role's last position.
		foreach (GameObject item in generator.objectsList)
		{
			foreach (Transform obs in item.transform)
			{
				destPos = temp - obs.position;
				
				Hashtable upArgs = new Hashtable();
				upArgs.Add("amount", destPos.normalized * 2f);
				upArgs.Add("time", 1);
				upArgs.Add("easetype", iTween.EaseType.easeOutCubic);
				iTween.MoveAdd(obs.gameObject, upArgs);
			}
		}
	}

	private void cameraZooming() {
		// Stores the size at death and tweens it 6 larger over 0.5 s through zoomCamera, e.g. 5 to
		// 11.
		mainCameraOrthographicSize = mainCamera.orthographicSize;
		
		Hashtable upArgs = new Hashtable();
			upArgs.Add("from", mainCameraOrthographicSize);
			upArgs.Add("to", mainCameraOrthographicSize + 6f);
			upArgs.Add("time", 0.5f);
			upArgs.Add("onupdate", "zoomCamera");
			iTween.ValueTo(gameObject, upArgs);
	}

	/// <summary>
	/// Zoom the camera.
	/// Camera Zoom.
	/// </summary>
	/// <param name="value">Value.</param>
	private void zoomCamera(float value) {
		mainCamera.orthographicSize = value;
	}
	
	void OnTriggerEnter2D(Collider2D col) {	
		// Only Playing reacts, so guides, pause and game over ignore contacts.
		if(GlobalManager.GloCurrentGameState != GameState.Playing) {
			return;
		}
		// The null check keeps a second panel from loading while one exists.
		if(col.name.Equals("GuideRightTrigger") && (null == guideObj)) {
			GlobalManager.GloCurrentGameState = GameState.RightGuide;
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.isKinematic = true;
			guideObj = Singleton<AssetManager>.Instance.LoadUI("PanelRightGuide");
			guideObj.transform.parent = nguiCameraObj.transform;
			guideObj.transform.localPosition = Vector3.zero;
			guideObj.transform.localRotation = Quaternion.identity;
			guideObj.transform.localScale = Vector3.one;
		}
		if(col.name.Equals("GuideLeftTrigger") && (null == guideObj)) {
			Debug.Log("Enter col.name is " + col.name);
			GlobalManager.GloCurrentGameState = GameState.LeftGuide;
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.isKinematic = true;
		}
		
		// Any collider whose name contains ephemera is collected; its effect object is destroyed 1
		// s later.
		if ((col.name.IndexOf("ephemera") > -1)) {
			AudioManager.PlayAudioEffect("S05 Eat A");
			UIManager.instance.OnGetEphemera(col.transform.position);
			GameObject getEphemeraEffect = Singleton<AssetManager>.Instance.LoadEffect("getEphemeraEffect");
			getEphemeraEffect.transform.position = col.transform.position;
			getEphemeraEffect.transform.rotation = Quaternion.identity;
			Destroy(col.gameObject);
			destroyObj(getEphemeraEffect, 1);
		}
		if(col.gameObject.tag.Equals("Lotus")
			|| col.gameObject.tag.Equals("ScreenEdge")) {
			if(guideObj) {
				Destroy(guideObj);
			}
			// A lotus is ignored in safe mode, but a screen edge still ends the run, and the guide
			// panel is removed in either case.
			if(col.gameObject.tag.Equals("Lotus") && GlobalManager.GloRoleCurrentState == RoleState.SafeMode) {
				return;
			}
			AudioManager.PlayAudioEffect("S06 Stop A");
			AudioManager.StopMoveBGMusic();
			// The death height is the obstacle's y, which OnRevive reuses as the respawn height.
			GlobalManager.GloRoleDeadPosY = col.transform.position.y;
			//死亡时判断是否要更新最大进度文本.
			if(GlobalManager.GloRoleDeadPosY > Singleton<UserData>.Instance.BestDistancePosY) {
				Singleton<UserData>.Instance.BestDistancePosY = GlobalManager.GloRoleDeadPosY;
			}
			GlobalManager.GloCurrentGameState = GameState.GameOver;
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.isKinematic = true;
			// IsNewRecord is set before judgeRevive chooses between revive and game over.
			if(GlobalManager.GloCurrentDistance > Singleton<UserData>.Instance.BestDistance) {
				Singleton<UserData>.Instance.BestDistance = GlobalManager.GloCurrentDistance;
				UIManager.instance.IsNewRecord = true;
			}
			judgeRevive();
		}
	}

	public void OnRevive() {
		AudioManager.PlayMoveBGMusic();
		transform.position = new Vector3(0, GlobalManager.GloRoleDeadPosY, transform.position.z);
		// A revive during safe mode starts it over, so the earlier one must not end the new one.
		StopCoroutine("openSafeMode");
		iTween.StopByName(gameObject, "roleFadeInSafeMode");
		iTween.StopByName(gameObject, "closeSafeModeWarning");
		// Started by name so that the StopCoroutine by name above can cancel it; 5 is the
		// safe-mode length in seconds.
		StartCoroutine("openSafeMode", 5);
	}

	/// <summary>
	/// Opens the safe mode.
	/// Open safety mode.
	/// </summary>
	/// <param name="interval">Interval.</param>
	private IEnumerator openSafeMode(int interval) {
		GlobalManager.GloRoleCurrentState = RoleState.SafeMode;
		// Caches the renderer that changeAlpha writes to.
		roleRenderer = GetComponent<SpriteRenderer>();
		rigidbody2D.isKinematic = false;
		forwardMovementSpeed = 0;
		GlobalManager.GloCurrentGameState = GameState.Playing;
		//Role渐入警告.
		Hashtable args = new Hashtable();
		
		// With interval 5, alpha goes from 0.3 to 0.6 over 3.5 s, then closeSafeModeWarning blinks
		// it from 0.6 to 1 in 0.25 s loops until closeSafeMode at 5 s, about six loops.
		args.Add("from", 0.3f);
		args.Add("name", "roleFadeInSafeMode");
		args.Add("to", 0.6f);
		args.Add("time", 3.5f);
		args.Add("onupdate", "changeAlpha");
		args.Add("oncomplete", "closeSafeModeWarning");
		args.Add("oncompletetarget", gameObject);
		
		iTween.ValueTo(gameObject, args);
		
		// The wait runs separately from the tweens, so closeSafeMode fires after interval seconds
		// whatever the fade has reached.
		yield return new WaitForSeconds(interval);
		closeSafeMode();
	}

	private void closeSafeModeWarning() {
		Hashtable args = new Hashtable();
		
		args.Add("from", 0.6f);
		args.Add("name", "closeSafeModeWarning");
		args.Add("to", 1);
		args.Add("time", 0.25f);
		args.Add("looptype", iTween.LoopType.loop);
		args.Add("onupdate", "changeAlpha");
		
		iTween.ValueTo(gameObject, args);
	}

	private void closeSafeMode() {
		// This stops the blink by name, shows the role fully again and clears the role state.
		iTween.StopByName(gameObject, "closeSafeModeWarning");
		changeAlpha(1f);
		GlobalManager.GloRoleCurrentState = RoleState.None;
	}

	private void changeAlpha(float value) {
		// Keeps the sprite's RGB and replaces only alpha.
		roleRenderer.color = new Color(roleRenderer.color.r, roleRenderer.color.g, roleRenderer.color.b, value);
	}

	public void RoleDie() {
		roleDisappear();
	}

	private void judgeRevive() {
		GlobalManager.GloReviveCount++;
		// The revive price drops by 2 for each death this run, from 50 to a floor of 30: the 1st
		// death costs 50, the 2nd 48, the 11th 30, and the 12th 28, raised to 30.
		GlobalManager.GloNeedEphemeraCountToRevive = 50 - (GlobalManager.GloReviveCount - 1) * 2;
		if(GlobalManager.GloNeedEphemeraCountToRevive < 30) {
			GlobalManager.GloNeedEphemeraCountToRevive = 30;
		}
		// Only compares the counts; no ephemera are spent here.
		if(Singleton<UserData>.Instance.EphemeraCount < GlobalManager.GloNeedEphemeraCountToRevive) {
			UIManager.instance.OnGameOver();
		}
		else {
			UIManager.instance.OnJudgeRevive();
		}
	}

	private void destroyObj(GameObject obj, float timeDelay) {
		Destroy(obj, timeDelay);
	}

    void OnApplicationPause(bool pauseStatus)
    {
        // Only going into the background is handled here.
        if (pauseStatus)
        {
            UIManager.instance.OnPause();
        }
    }
}
