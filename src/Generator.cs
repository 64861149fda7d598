using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps two stacks ahead of the camera: background lotus leaves and seasonal lotus groups. During
/// play, each FixedUpdate drops the ones left far behind and adds one more on top while none yet
/// starts past the look-ahead line.
/// </summary>
public class Generator : MonoBehaviour 
{
    private float screenWidthInPoints;
    private float screenHeightInPoints;

	public List<GameObject> objectsList;

	private GameObject mainCameraObj;
	private SpriteRenderer srBgRain;
	private GameObject rainObj;

	public float objectsMinDistance = 5.0f;
	public float objectsMaxDistance = 10.0f;
	public float objectsMinX = -1.4f;
	public float objectsMaxX = 1.4f;
	public float objectsMinRotation = -45.0f;
	public float objectsMaxRotation = 45.0f;
    public List<GameObject> bgLotusList;  //背景荷叶
	
	public GameObject[] ArrWaterWave;
	private string[] arrAudioWaveName = new string[]{"S04 Water Drop A", "S04 Water Drop B", "S04 Water Drop C"};
	private int symbol = 1;

	void Start()
	{
		mainCameraObj = GameObject.Find("Main Camera");
		srBgRain = mainCameraObj.transform.FindChild("bgRain").GetComponent<SpriteRenderer>();
		srBgRain.enabled = false;

		//set screen width and height
		screenHeightInPoints = 2.0f *Camera.main.orthographicSize;
		screenWidthInPoints = screenHeightInPoints * Camera.main.aspect;
		
		// create the starting object
		GameObject startObject = GameObject.Find("environment/LotusGroupHead04");
		
		// set the start object as the first object
        objectsList.Clear();
        // Seeds the stack with the scene's starting group, so the first generated group is placed
        // on top of it.
        objectsList.Add(startObject);


        GameObject bgLotus = GameObject.Find("environment/BgLotus00");
        bgLotusList.Clear();
        bgLotusList.Add(bgLotus);

		// Add the waterWave creator.
		StartCoroutine("GenerateWaterWave");
	}
	
	/// <summary>
	/// Timeline: a 12 s wait, a 3 s fade of bgRain up to alpha 0.6, rain spawned 250 units above
	/// this object, 30 s of rain, then a 2 s fade back and bgRain disabled.
	/// </summary>
	IEnumerator generateRain () {
		float interval = 15f;
		yield return new WaitForSeconds(interval - 3);
		srBgRain.enabled = true;

		Hashtable args = new Hashtable();
        args.Add("from", 0);
        args.Add("to", 0.6);
        args.Add("time", 3);
        args.Add("easetype", iTween.EaseType.easeOutCubic);
        args.Add("onupdate", "changeBgRainColor");
        iTween.ValueTo(gameObject, args);
		
		yield return new WaitForSeconds(3);
		
		float rainStartPosY = this.transform.position.y;
		rainObj = Singleton<AssetManager>.Instance.LoadEffect("Rain");
		rainObj.transform.position = rainObj.transform.position + new Vector3(0f, rainStartPosY + 250f, 0f);
		
		yield return new WaitForSeconds(30);
       
				
		args = new Hashtable();
        args.Add("from", 0.6);
        args.Add("to", 0);
        args.Add("time", 2);
        args.Add("easetype", iTween.EaseType.easeOutCubic);
        args.Add("onupdate", "changeBgRainColorBack");
        args.Add("oncomplete", "disableBgRain");
        args.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(gameObject, args);
	}
	
	void changeBgRainColor (float value)
    {
        srBgRain.material.color = new Color(srBgRain.material.color.r, srBgRain.material.color.g, srBgRain.material.color.b, value);
    }
	void changeBgRainColorBack (float value)
    {
        srBgRain.material.color = new Color(srBgRain.material.color.r, srBgRain.material.color.g, srBgRain.material.color.b, value);
    }
	void disableBgRain()
	{
		srBgRain.enabled = false;	
	}

	void FixedUpdate()
	{
		// check if there are enough objects to fill the screen, and generate if necessary
		if(GlobalManager.GloCurrentGameState == GameState.Playing)
		{
			GenerateBgLotusIfRequired();
			GenerateObjectsIfRequired();
		}
	}

    void GenerateBgLotusIfRequired()
    {
        // get the positions of the top and bottom edges of the screen
        float cameraCenterY = this.transform.position.y;
        // edgeBottom lies one full screen height below the camera centre and edgeTop one full
        // screen height above it. For example, centre 10 and height 19.2 give -9.2 and 29.2.
        float edgeBottom = cameraCenterY - screenHeightInPoints;
        float edgeTop = cameraCenterY + screenHeightInPoints;

        // Starting at 0 means an empty list puts the first leaf's bottom at y = 0, and a new leaf
        // never starts below 0.
        float farthestBgRequiredObjectEndY = 0.0f;
        bool isRequired = true;
        List<GameObject> bgRequiredRemoveList = new List<GameObject>();

        // go through all objects
        foreach (GameObject bg in bgLotusList)
        {
            // get the height of the object
            float objectHeight = bg.GetComponent<BoxCollider2D>().bounds.size.y;

            // get the start and end positions of the object
            float objectStartY = bg.transform.position.y - (objectHeight * 0.5f);
            // objectEndY is the collider's top edge, because the height read above is the full
            // bounds height.
            float objectEndY = objectStartY + objectHeight;

            // check if the object is beyond the top
            if (objectStartY > edgeTop)
            {
                // A single object already starting past the look-ahead line stops the add, so at
                // most one leaf is added per call.
                isRequired = false;
            }

            // check if the object is beyond the bottom
            if (objectEndY < edgeBottom)
            {
                // Collected here and removed after the loop, because a List cannot be modified
                // while it is being enumerated.
                bgRequiredRemoveList.Add(bg);
            }

            // get the highest end position of the objects
            farthestBgRequiredObjectEndY = Mathf.Max(farthestBgRequiredObjectEndY, objectEndY);
        }

        foreach (GameObject removeObj in bgRequiredRemoveList)
        {
            bgLotusList.Remove(removeObj);

            Destroy(removeObj);
        }

        // add object if required
        if (isRequired)
        {
            AddBgLotus(farthestBgRequiredObjectEndY);
        }
    }

	void GenerateObjectsIfRequired()
	{
		// get the positions of the top and bottom edges of the screen
		float cameraCenterY = this.transform.position.y;
		float edgeBottom = cameraCenterY - screenHeightInPoints;
        float edgeTop = cameraCenterY + screenHeightInPoints;

		float farthestObjectEndY = 0.0f;
		bool isRequired = true;
		List<GameObject> removeList = new List<GameObject>();
		
		// go through all objects
		foreach(GameObject obj in objectsList)
		{
			// get the height of the object
            float objectHeight = obj.GetComponent<BoxCollider2D>().bounds.size.y;
			
			// get the start and end positions of the object
            float objectStartY = obj.transform.position.y - (objectHeight * 0.5f);
            float objectEndY = objectStartY + objectHeight;
			
			// check if the object is beyond the top
            if (objectStartY > edgeTop)
			{
                isRequired = false;
			}
			
			// check if the object is beyond the bottom
			if(objectEndY < edgeBottom)
			{
                removeList.Add(obj);
            }
			
			// get the highest end position of the objects
			farthestObjectEndY = Mathf.Max(farthestObjectEndY, objectEndY);
		}
		
		foreach(GameObject removeObj in removeList)
		{
			// remove from the objects list
			objectsList.Remove(removeObj);
			
			// destroy the object
			Destroy(removeObj);
		}

        // Groups follow the same look-ahead and removal rules as the background leaves.
        if (isRequired)
        {
            Singleton<ObjectPool>.Instance.recycleLotusGroup();
            AddObject(farthestObjectEndY, GlobalManager.GloCurrentSeason);
        }
	}

    void AddBgLotus(float farthestObjectEndY)
    {
        // The int overload excludes the upper bound, so every entry can be picked. An empty
        // availableBgLotusList makes the lookup throw.
        int bgIndex = Random.Range(0, Singleton<ObjectPool>.Instance.availableBgLotusList.Count);
        GameObject bgLotus = (GameObject)Instantiate((Object)Singleton<ObjectPool>.Instance.availableBgLotusList[bgIndex]);
        
        float height = bgLotus.GetComponent<BoxCollider2D>().bounds.size.y;
        
        // The centre goes one half-height above the previous top so the two touch; for example,
        // top 20 and height 6 put the centre at 23.
        float objectCenterY = farthestObjectEndY + (height * 0.5f);
        
        bgLotus.transform.position = new Vector3(0, objectCenterY, 0);
        
        bgLotusList.Add(bgLotus);   
    }
    /// <summary>
    /// 协成实现随机产生水面上波纹
    /// </summary>
    IEnumerator GenerateWaterWave()
    {
        //等待0.5秒开始
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            float timeInterval = Random.Range(0.5f, 1f);
            yield return new WaitForSeconds(timeInterval);

            //获取场景的中心点
            int index = Random.Range(0, ArrWaterWave.Length);
            // Waves land anywhere within one screen width and one screen height around the current
            // view centre.
            Vector3 screenCenter = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2 , Screen.height/2, 0));
            float waveX = Random.Range(screenCenter.x - screenWidthInPoints / 2f, screenCenter.x + screenWidthInPoints / 2f);
            float waveY = Random.Range(screenCenter.y - screenHeightInPoints / 2f, screenCenter.y +  screenHeightInPoints / 2f);
            GameObject waterWave = GameObject.Instantiate(ArrWaterWave[index], new Vector3(waveX, waveY, 0), Quaternion.identity) as GameObject;

            // Values 71 to 99 pass, so about 29 percent of waves play a drop sound.
            if (Random.Range(0, 100) > 70)
            {
                AudioManager.PlayAudioEffect(arrAudioWaveName[Random.Range(0, arrAudioWaveName.Length)], AudioEffectType.WaterWave);
            }
        }
    }
	
	void AddObject(float farthestObjectEndY, SeasonState currentSeason)
	{
        GameObject lotusGroup = Singleton<ObjectPool>.Instance.getLotusGroup(currentSeason);
		
		// get height of this object
		float height = lotusGroup.GetComponent<ObjectProp>().Height;
		
		// get center position of this object
		float objectCenterY = farthestObjectEndY + (height * 0.5f);
		
		// create new instance of random object and set position
		GameObject obj = (GameObject)Instantiate(lotusGroup, new Vector3(0, objectCenterY, 0), Quaternion.identity);
		
		// add to the list
		objectsList.Add(obj);
    }
}
