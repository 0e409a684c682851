/*
 * Loads AdMob banners and an interstitial once, from a single object that persists across scenes.
 * Awake keeps only the instance that the singleton lookup returns and requests the interstitial
 * and then two banners. It then marks the object to survive scene loads and sets the static
 * instance, which later RequestBanner calls read to skip creating banners. The interstitial is
 * replaced after each close, leave or load failure, so dispInterstitial and isStandbyInterstitial
 * always work on whichever ad object is current.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 
using GoogleMobileAds.Api;
using System;

public class AdMobManager : SingletonMonoBehaviour<AdMobManager> {	

	public  string Android_AppId;
	public  string ios_AppId;
	public  string Android_BannerH;
	public  string Android_BannerF;
	public  string Android_Interstitial;
	public  string ios_BannerH;
	public  string ios_BannerF;
	public  string ios_Interstitial;
		
	// 共通
	private static AdMobManager instance = null;
	
	// バナー
	public  BannerView bannerViewH;
	public  BannerView bannerViewF;
		
	// インステ
	private InterstitialAd interstitial;
		
	// AdRequest
	private AdRequest request;
	
	void Awake () {

        // A duplicate removes only this component, not its GameObject, and returns before any ad
        // is requested.
        if (this != AdMobManager.Instance)
        {
            Destroy(this);
            return;
        }

		// インステ
		RequestInterstitial(); 
		
		// バナー
		RequestBanner();
		
		DontDestroyOnLoad(gameObject);

		instance = this;
	}
	
	void Update () {
	}
	
	public void RequestBanner()
	{        
		string adUnitIdH = "unexpected_platform";
		string adUnitIdF = "unexpected_platform";
		// Both ids come from the Android fields, whatever the platform.
		adUnitIdH = Android_BannerH;
		adUnitIdF = Android_BannerF;
		
        // instance is assigned only at the end of Awake, so the call from Awake creates and loads
        // the banners, and any later call returns without creating or reloading them.
        if (instance) {
			Debug.Log("_______バナーインスタンスの生成しない_______");
            return;
        } else {
			Debug.Log("______________バナーインスタンスの生成する______________");
			// バナーの大きさ
			bannerViewH = new BannerView(adUnitIdH, AdSize.Banner, AdPosition.Top);
			bannerViewF = new BannerView(adUnitIdF, AdSize.Banner, AdPosition.Bottom);
        
			// 広告をリクエスト
			AdRequest requestH = new AdRequest.Builder().Build();
			AdRequest requestF = new AdRequest.Builder().Build();
			
			// バナーをロード
			bannerViewH.LoadAd(requestH);
			bannerViewF.LoadAd(requestF);
		}
	}

	/// <summary>
	/// The fields keep their references after Destroy, and RequestBanner will not build new banners
	/// once instance is set.
	/// </summary>
	public void destroyBanner(){		
		if (bannerViewH != null) {
			bannerViewH.Destroy();
		}
		if (bannerViewF != null) {
			bannerViewF.Destroy();
		}		
	}
	
	public void RequestInterstitial()
	{
		// Every call builds a new InterstitialAd, stores it in the field and attaches the three
		// handlers to that new object.
		string adUnitId = Android_Interstitial;
		
		Debug.Log("______________インステインスタンスの生成する______________");
		// インステ用スタンスを生成
		interstitial= new InterstitialAd(adUnitId);
		// 広告をリクエスト
		AdRequest request = new AdRequest.Builder().Build();
		
		// インステのイベント登録
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdClosed += HandleAdClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;		

		// インステをロード
		interstitial.LoadAd(request);
	}	

	/// <summary>
	/// Each close discards the shown ad and loads a replacement, so a later dispInterstitial can
	/// show a fresh ad once it has loaded.
	/// </summary>
	private void HandleAdClosed(System.Object sender, EventArgs e)
	{
		if (interstitial != null) {
			interstitial.Destroy();
		}
		RequestInterstitial();				
	}


	private void HandleInterstitialFailedToLoad(System.Object sender, EventArgs args)
	{
		Debug.Log("aaa");
		if (interstitial != null) {
			interstitial.Destroy();
		}
		// The string must match the coroutine method's name. The retry waits five seconds and
		// loads once only if a network is reported; if the device is offline then, this path
		// schedules nothing further.
		StartCoroutine("delayLoadInterstitial");
	}

	private void HandleInterstitialLeftApplication(System.Object sender, EventArgs args)
	{
		Debug.Log("aaa");
		if (interstitial != null) {
			interstitial.Destroy();
		}
		RequestInterstitial();
	}

	public void dispInterstitial()
	{
		Debug.Log("aaa");
		
		// If the ad has not loaded yet, nothing is shown and the call returns silently.
		if (interstitial.IsLoaded ()){
			interstitial.Show ();	
		}
	}
	
	public bool isStandbyInterstitial(){
		Debug.Log("aaa");
		return interstitial.IsLoaded ();
	}
	
	private IEnumerator delayLoadInterstitial() {
		yield return new WaitForSeconds(5.0f);

		
		if(Application.internetReachability != NetworkReachability.NotReachable){
			Debug.Log("delay load interstitial");
			RequestInterstitial();
		}
	}
	
}
