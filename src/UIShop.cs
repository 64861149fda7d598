/*
 * Drives the shop screen: one button unlocks a scene and the others buy point bundles through
 * OpenIAB. Start sets the static Instance and, once the saved IsUnlockSeason flag is set, shows
 * Bu_lock instead of Bu_UnlockScene. Each purchase handler plays a click sound, builds a new order
 * id, reports a charge request with price, currency and amount, shows the buying overlay, and only
 * then asks OpenIAB to buy the product. orderId and now_orderId are static, so the last generated
 * ids outlive this screen.
 */
using UnityEngine;

public class UIShop : MonoBehaviour
{
    public static UIShop           Instance;
    public static string           orderId;        // 订单号
    public static string           now_orderId;    // 发起请求时的订单号
    private GameObject             Bu_UnlockScene;


    void Start()
    {
        Instance       = this;
        // GameObject.Find only returns active objects, so Bu_UnlockBg must be active when this
        // screen starts.
        Bu_UnlockScene = GameObject.Find("Bu_UnlockBg").gameObject;

        if (Singleton<UserData>.Instance.IsUnlockSeason)
        {
            Bu_UnlockScene.transform.FindChild("Bu_UnlockScene").gameObject.SetActive(false);
            Bu_UnlockScene.transform.FindChild("Bu_lock").gameObject.SetActive(true);
        }
        else
        {
            Bu_UnlockScene.transform.FindChild("Bu_UnlockScene").gameObject.SetActive(true);
            Bu_UnlockScene.transform.FindChild("Bu_lock").gameObject.SetActive(false);
        }
    }
    public void BtnExit()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        Destroy(this.gameObject);
    }


    // 订单号构成  (用户ID+时间戳+(1~9999随机数)   
    private string GetOrderId()
    {
        // Order id = UserId + whole seconds since the epoch taken in local time + a random 1 to
        // 9998 (the int Random.Range excludes its maximum). Example: timestamp 1000 and random 42
        // append "100042". The parts are neither padded nor separated, so the length varies with
        // the random number.
        System.DateTime now = System.DateTime.Now;                 // 获取系统现在的时间
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long timeStamp = (long)(now - startTime).TotalSeconds;      // 时间戳 

        orderId = Singleton<UserData>.Instance.UserId + timeStamp.ToString() + Random.Range(1, 9999);
        return orderId;
    }



    public void BtnUnlockScene()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // 已经解锁
        if (Singleton<UserData>.Instance.IsUnlockSeason) { return; }

        // Reached only when the scene is still locked; an unlocked profile returns early and
        // starts no order.
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "解锁场景", 1.99, "USD", 500, "GooglePlay");
        // The overlay goes up before purchaseProduct is called; nothing in this class hides it
        // again.
        PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.season");
    }
    /// <summary>
    /// Every bundle handler follows the same order as BtnUnlockScene: sound, new now_orderId,
    /// charge report, overlay, purchase.
    /// </summary>
    public void BtnBuy200Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买200浮游", 0.99, "USD", 200, "GooglePlay");
        PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.c200");
    }
    public void BtnBuy440Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买440浮游", 1.99, "USD", 440, "GooglePlay");
        PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.c440");
    }
    public void BtnBuy1200Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
		TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买1100浮游", 4.99, "USD", 1100, "GooglePlay");
		PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.c1200");
    }
    public void BtnBuy2600Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
		TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买2300浮游", 9.99, "USD", 2300, "GooglePlay");
		PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.c2600");
    }
    public void BtnBuy7000Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
		TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买5800浮游", 24.99, "USD", 5800, "GooglePlay");
		PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.c7000");
    }
    public void BtnBuy30000Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买24000浮游", 99.99, "USD", 24000, "GooglePlay");
        PurchaseSituation_Buying();
        OnePF.OpenIAB.purchaseProduct("cn.com.dorbefen.tadpole.c30000");
    }


    //购买状态切换
    public void PurchaseSituation_Buying()
    {
        // Needs an active UIPurchaseSituation object with Bg and buying_now children; this method
        // only switches them on.
        GameObject PurchaseSituation = GameObject.Find("UIPurchaseSituation").gameObject;

        PurchaseSituation.transform.FindChild("Bg").gameObject.SetActive(true);
        PurchaseSituation.transform.FindChild("buying_now").gameObject.SetActive(true);
    }
}	
