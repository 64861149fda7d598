/*
 * Drives the main menu: it stretches itself over the UI Root, fades in its background and routes
 * clicks to the audio manager, UIManager, the asset loader and user data. Start hides the three
 * main buttons and caches their widgets. showMenus later reveals them with scale and fade tweens,
 * and the fade's completion callback activates the menu list, applies localized sprites and starts
 * the gift bag slide. iTween invokes fadeBg, fadeSprite and resetBtnStartDefaultColor by name on
 * this GameObject, so renaming them breaks the animations.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity.Example;
/// <summary>
/// 主菜单
/// </summary>
public class UIMainMenu : MonoBehaviour
{
    /// <summary>界面UI根节点</summary>
    private GameObject uiRootObj;
    /// <summary>最远距离记录布局</summary>
    private GameObject bestScoreObj;
    /// <summary>最远距离显示标签</summary>
    private UILabel labelBestDistance;
    /// <summary>最远距离标题标签</summary>
    private UILabel labelBestScoreTitle;
    /// <summary>场景中的角色标签节点</summary>
    private RoleShowTrigger roleShowTrigger;
    /// <summary>角色列表标签节点</summary>
    private UISprite spritRoleList;
    /// <summary>NGUI摄像机节点</summary>
    private GameObject nguiCameraObj;

    /// <summary>
    /// 排行榜 按钮
    /// </summary>
    public GameObject StartObj;
    /// <summary>花样玩法 按钮</summary>
    public GameObject FlowerObj;
    /// <summary>点击选择角色节点按钮</summary>
    public GameObject OpenShopSceneObj;

    private UISprite spriteStartObj;
    private UITexture spriteFlowerSceneObj;
    private UITexture spriteOpenShopSceneObj;

    //【菜单栏】 start
    private GameObject menuListObj;
    private GameObject musicSetupObj;
    private GameObject bgMusicObj;
    private GameObject audioEffectObj;
    private UISlider sliderBgMusic;
    private UISlider sliderAudioEffect;
    public GameObject defaultRole;
    private GameObject menuBgObj;
    private UISprite spriteBg;

    /// <summary>
    /// 音乐开启按钮
    /// </summary>
    private UISprite spriteMusic;
    //【音乐开关】 end

    void Awake()
    {
        uiRootObj = GameObject.Find("UI Root");
        // Anchors all four edges to the UI Root with zero offsets. Relative 0 pins left and
        // bottom, relative 1 pins right and top, so this widget always covers the root's full
        // area.
        UIWidget uiWidget = this.GetComponent<UIWidget>();
        uiWidget.leftAnchor.target = uiRootObj.transform;
        uiWidget.leftAnchor.relative = 0;
        uiWidget.leftAnchor.absolute = 0;
        uiWidget.rightAnchor.target = uiRootObj.transform;
        uiWidget.rightAnchor.relative = 1;
        uiWidget.rightAnchor.absolute = 0;
        uiWidget.bottomAnchor.target = uiRootObj.transform;
        uiWidget.bottomAnchor.relative = 0;
        uiWidget.bottomAnchor.absolute = 0;
        uiWidget.topAnchor.target = uiRootObj.transform;
        uiWidget.topAnchor.relative = 1;
        uiWidget.topAnchor.absolute = 0;
    }

    void Start()
    {
        menuListObj = transform.FindChild("menuList").gameObject;
        menuListObj.SetActive(false);
        // Cached here because OnBuySucceed forwards purchase results to it.
        roleShowTrigger = transform.FindChild("roleList/roleSelector").GetComponent<RoleShowTrigger>();
        //音乐图标
        spriteMusic = transform.Find("music").GetComponent<UISprite>();
        // The initial icon mirrors the current music flag; OnClickMusicSet keeps the two in sync
        // afterwards.
        spriteMusic.spriteName = AudioManager.IsMusicOn ? "music_on" : "music_off";

        //隐藏菜单栏按钮  start
        StartObj.SetActive(false);
        FlowerObj.SetActive(false);
        OpenShopSceneObj.SetActive(false);

        //赛季解锁立即去掉礼包面板
        if (Singleton<UserData>.Instance.IsUnlockSeason)
        {
            // The lookup goes through FlowerObj, so the removed GasGenerater node must stay a
            // child of FlowerObj.
            GameObject objPanel = FlowerObj.transform.FindChild("GasGenerater").gameObject;
            if (objPanel != null)
            {
                Destroy(objPanel);
            }
        }
        //隐藏菜单栏按钮  end
        spriteStartObj = this.StartObj.GetComponent<UISprite>();
        spriteFlowerSceneObj = this.FlowerObj.GetComponent<UITexture>();
        spriteOpenShopSceneObj = this.OpenShopSceneObj.GetComponent<UITexture>();
        nguiCameraObj = this.transform.parent.gameObject;
        this.menuBgObj = transform.FindChild("Bg").gameObject;
        this.spriteBg = this.menuBgObj.GetComponent<UISprite>();
        // Background alpha tweens from 0.3 to 0.8 over 0.5 seconds, and fadeBg receives each
        // value. Halfway through it is about 0.55, because easeInOutQuad reaches 0.5 at the
        // midpoint.
        Hashtable iTweenParams = new Hashtable();
        iTweenParams.Add("from", 0.3f);
        iTweenParams.Add("to", 0.8f);
        iTweenParams.Add("time", 0.5f);
        iTweenParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTweenParams.Add("onupdate", "fadeBg");
        iTween.ValueTo(this.gameObject, iTweenParams);
    }

    public void OnClickMusicSet()
    {
        // The flag is flipped first so the branch reads the new state. Turning on sets the icon
        // before starting music; turning off stops music first.
        AudioManager.IsMusicOn = !AudioManager.IsMusicOn;
        if (AudioManager.IsMusicOn)
        {
            spriteMusic.spriteName = "music_on";
            AudioManager.OpenMusic();
        }
        else
        {
            AudioManager.CloseMusic();
            spriteMusic.spriteName = "music_off";
        }
    }

    /// <summary>
    /// 显示个人排行榜
    /// </summary>
    private void showGradeStatistics()
    {
    }


    /// <summary>
    /// 显示样式
    /// </summary>
    private void showMenus()
    {
        //隐藏菜单栏按钮  start
        StartObj.SetActive(true);
        FlowerObj.SetActive(true);
        OpenShopSceneObj.SetActive(true);
        //隐藏菜单栏按钮  end

        spriteStartObj.alpha = 0;
        spriteFlowerSceneObj.alpha = 0;
        spriteOpenShopSceneObj.alpha = 0;

        //【放大】 start
        Hashtable iTweenParams = new Hashtable();
        // ScaleFrom jumps each button to 1.5 times its size and animates back to its current scale
        // in 0.2 seconds.
        iTweenParams.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        iTweenParams.Add("time", 0.2f);
        iTweenParams.Add("easetype", iTween.EaseType.easeInExpo);
        iTween.ScaleFrom(StartObj, iTweenParams);
        
        // A single value tween drives the fade for all three buttons through fadeSprite, running
        // from 0 to 1 in the same 0.2 seconds as the scale tweens. Its completion is where the
        // rest of the menu is set up.
        Hashtable iTweenParams1 = new Hashtable();
        iTweenParams1.Add("from", 0f);
        iTweenParams1.Add("to", 1);
        iTweenParams1.Add("time", 0.2f);
        iTweenParams1.Add("easetype", iTween.EaseType.easeInExpo);
        iTweenParams1.Add("oncomplete", "resetBtnStartDefaultColor");
        iTweenParams1.Add("oncompletetarget", this.gameObject);

        iTweenParams1.Add("onupdate", "fadeSprite");
        iTween.ValueTo(this.gameObject, iTweenParams1);

        //花样玩法
        Hashtable iTweenParams2 = new Hashtable();
        iTweenParams2.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        iTweenParams2.Add("time", 0.2f);
        iTweenParams2.Add("easetype", iTween.EaseType.easeInExpo);
        iTween.ScaleFrom(FlowerObj, iTweenParams2);

        //保卫花草小屋
        Hashtable iTweenParams3 = new Hashtable();
        iTweenParams3.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        iTweenParams3.Add("time", 0.2f);
        iTweenParams3.Add("easetype", iTween.EaseType.easeInExpo);
        iTween.ScaleFrom(OpenShopSceneObj, iTweenParams3);
        //【放大】 end
    }
    
    //赛季礼包倾斜效果
    void onCompleteScaleFuyou()
    {
        // Reuses the TweenPosition already on OpenShopSceneObj; enabling it plays from the current
        // local position to 68 units left with the same y and z. For example, (100, 50, 0) moves
        // to (32, 50, 0).
        TweenPosition addComp = OpenShopSceneObj.GetComponent<TweenPosition>();
        addComp.from = OpenShopSceneObj.transform.localPosition;
        addComp.to = new Vector3(OpenShopSceneObj.transform.localPosition.x - 68, OpenShopSceneObj.transform.localPosition.y, OpenShopSceneObj.transform.localPosition.z);
        addComp.enabled = true;
    }
        
    //【背景大小】 动画回调 start
    private void fadeBg(float value)
    {
        this.spriteBg.alpha = value;
    }
    //【背景大小】 动画回调 end

    public void OnClickThumbUp()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);

        UIManager.instance.OnClickThumbUp();
    }

    /// <summary>
    /// 重置Btn_Start默认状态颜色为白色,此方法在完成整个菜单动画后出发
    /// </summary>
    private void resetBtnStartDefaultColor()
    {
        // Runs only after the fade finishes, so the menu list becomes active once the main buttons
        // are fully visible.
        StartObj.GetComponent<UIButton>().defaultColor = Color.white;
        FlowerObj.GetComponent<UIButton>().defaultColor = Color.white;
        OpenShopSceneObj.GetComponent<UIButton>().defaultColor = Color.white;
        menuListObj.SetActive(true);

        // Each of the three entries is tinted black, and its SpriteNameKey is resolved through
        // LanguageManager to a localized sprite name. That name is copied into the button's normal
        // and pressed sprites, so the button's state changes keep the localized image.
        string languageKey;
        //排行榜语言
        UISprite spriteRankBtn = menuListObj.transform.FindChild("Scroll View/wrapContent/rank/btn").GetComponent<UISprite>();
        spriteRankBtn.color = Color.black;
        languageKey = spriteRankBtn.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        spriteRankBtn.spriteName = Singleton<LanguageManager>.Instance.getValue(languageKey);
        UIButton btnRank = spriteRankBtn.transform.GetComponent<UIButton>();
        btnRank.normalSprite = spriteRankBtn.spriteName;
        btnRank.pressedSprite = spriteRankBtn.spriteName;

        //点赞语言
        UISprite spriteThumbupBtn = menuListObj.transform.FindChild("Scroll View/wrapContent/thumbUp/btn").GetComponent<UISprite>();
        spriteThumbupBtn.color = Color.black;
        languageKey = spriteThumbupBtn.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        spriteThumbupBtn.spriteName = Singleton<LanguageManager>.Instance.getValue(languageKey);
        UIButton btnThumbup = spriteThumbupBtn.transform.GetComponent<UIButton>();
        btnThumbup.normalSprite = spriteThumbupBtn.spriteName;
        btnThumbup.pressedSprite = spriteThumbupBtn.spriteName;

        //分享语言
        UISprite spriteShareBtn = menuListObj.transform.FindChild("Scroll View/wrapContent/share/btn").GetComponent<UISprite>();
        spriteShareBtn.color = Color.black;
        languageKey = spriteShareBtn.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        spriteShareBtn.spriteName = Singleton<LanguageManager>.Instance.getValue(languageKey);
        UIButton btnShare = spriteShareBtn.transform.GetComponent<UIButton>();
        btnShare.normalSprite = spriteShareBtn.spriteName;
        btnShare.pressedSprite = spriteShareBtn.spriteName;

        // The gift bag slide starts last, after the menu list is populated.
        onCompleteScaleFuyou();
    }

    /// <summary>
    /// btnStart、btnFlowerScene以及btnOpenShopScene的淡入效果回调
    /// </summary>
    /// <param name="value"></param>
    private void fadeSprite(float value)
    {
        // Applies the 0 to 1 value from the showMenus tween to all three buttons at once.
        spriteStartObj.alpha = value;
        spriteFlowerSceneObj.alpha = value;
        spriteOpenShopSceneObj.alpha = value;
    }

    /// <summary>
    /// 开始按钮回调
    /// </summary>
    public void OnClickStart()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);
        UIManager.instance.OnClickStartGame();
    }

    /// <summary>
    /// 音乐设置
    /// </summary>
    public void OnClickMusicSetup()
    {
        // Hides the setup entry and shows the background music and effect volume rows in its
        // place.
        musicSetupObj.SetActive(false);
        bgMusicObj.SetActive(true);
        audioEffectObj.SetActive(true);
    }

    /// <summary>
    /// 背景音乐声音调节回调
    /// </summary>
    public void OnChangeBgMusicVolume()
    {
        // The slider's 0 to 1 value is passed straight through as the volume.
        AudioManager.SetBgMusicVolume(this.sliderBgMusic.value);
    }

    /// <summary>
    /// 音效声音调节回调
    /// </summary>
    public void OnChangAudioEffectVolume()
    {
        AudioManager.SetAudioEffectVolume(this.sliderAudioEffect.value);
    }


    public void OnClickAchievement()
    {
        UIManager.instance.OnBtnAchievementClick();
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    public void OnClickRank()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        GameObject rankPanel = Singleton<AssetManager>.Instance.LoadUI("UIRank");
        // Assigning parent keeps the world transform, so local position and scale are reset to
        // place the panel at this menu's origin at unit scale.
        rankPanel.transform.parent = this.transform;
        rankPanel.transform.localPosition = Vector3.zero;
        rankPanel.transform.localScale = Vector3.one;



    }

    public void OnReturnFromRank()
    {

    }

    /// <summary>
    /// Called by UIGiftBagForScene.BtnExit after the gift bag panel has scheduled its own
    /// destruction.
    /// </summary>
    public void OnReturnFromShopScene()
    {

    }
    public void OnClickMusicOn()
    {
        UIManager.instance.OnClickMusicOn();
    }

    public void OnClickMusicOff()
    {
        UIManager.instance.OnClickMusicOff();
    }

    public void OnClickShare()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);

        // Requires a scene object named Main that carries a FaceBookSDK component.
        GameObject.Find("Main").GetComponent<FaceBookSDK>().Share();
    }
    /// <summary>
    /// 购买成功回调
    /// </summary>
    public void OnBuySucceed()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);
        // The role chosen in the selector is added to the unlocked roles and made current before
        // the selector is told to refresh.
        Singleton<UserData>.Instance.AddUnlockedRoleIds(GlobalManager.GloSelectedRoleId);
        Singleton<UserData>.Instance.CurrentRoleId = GlobalManager.GloSelectedRoleId;
        roleShowTrigger.OnBuySuccess();
    }

    /// <summary>
    /// 点击场景中的角色，模拟角色列表选择
    /// </summary>
    public void OnClickRoleShow()
    {
        // Sends OnClick by name to defaultRole, so tapping the role in the scene acts like
        // clicking its list entry.
        defaultRole.SendMessage("OnClick");
    }

    /// <summary>
    /// 点击OpenShopSceneObj
    /// </summary>
    public void OpenShopScene()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        GameObject shopPanel = Singleton<AssetManager>.Instance.LoadUI("UIShop");
        // The shop becomes a sibling of the menu rather than its child. Local position and scale
        // are reset because assigning parent keeps the world transform.
        shopPanel.transform.parent = this.transform.parent;//UI Root
        shopPanel.transform.localPosition = Vector3.zero;
        shopPanel.transform.localScale = Vector3.one;
    }



}
