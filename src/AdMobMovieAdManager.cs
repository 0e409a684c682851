/*
 * Loads and plays a rewarded video and routes its outcome to the scene that asked for it.
 * playMovieAd stores the request type and shows the preloaded video. The SDK events only set the
 * IsRewarded and IsClosed flags, and Update turns them into a call to playAdMovieComp or
 * playMovieFailed, which notify the title or main scene manager found by GameObject name. Each of
 * those ends in RequestRewardBasedVideo, so a new video is loading for the next request, while a
 * failed load instead polls for a network once a second before reloading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 
using GoogleMobileAds.Api;
using System;

public class AdMobMovieAdManager : SingletonMonoBehaviour<AdMobMovieAdManager> {

	public  string Android_MovieAd;
	public  string ios_MovieAd;	

	private const string TEST_ANDROID_APP_ID = "YOUR_TEST_ANDROID_APP_ID";
	private const string TEST_IOS_APP_ID = "YOUR_TEST_IOS_APP_ID";
	private const string TEST_ANDROID_UNIT_ID = "YOUR_TEST_ANDROID_UNIT_ID";
	private const string TEST_IOS_UNIT_ID = "YOUR_TEST_IOS_UNIT_ID";

	// 報酬型
	private AdRequest request;

	private RewardBasedVideoAd rewardBasedVideo;
	private Action rewardedHandler;
	/// <summary>
	/// Static, so the handlers are attached only once, even though RequestRewardBasedVideo runs
	/// again after every outcome on the shared RewardBasedVideoAd.Instance; attaching them again
	/// would make each handler fire several times.
	/// </summary>
	private static bool rewardBasedEventHandlersSet = false;
	
	public bool isTestMode;
	
	private bool IsRewarded = false;
	private bool IsClosed = false;

	public enum MOVIE_AD_TYPE {
		NONE,
		MOSHI_START,
		CHANGE_DARK_MODE,
		CHECK_PLUS
	};
	private MOVIE_AD_TYPE _movieAdType = MOVIE_AD_TYPE.NONE;

	void Awake () {

        // A duplicate removes only this component and skips DontDestroyOnLoad.
        if (this != AdMobMovieAdManager.Instance)
        {
            Destroy(this);
            return;
        }

		DontDestroyOnLoad(gameObject);		
	}
	
	void Start () {
		
		RequestRewardBasedVideo();
	}
	
	void Update (){
		// Completion needs both the reward event and the close event; the reward comes before the
		// close, so a close with no reward is a video left early and takes the failure path.
		// Checking here runs the scene callbacks from Unity's frame loop rather than inside the ad
		// handlers. The flags are cleared first so completion runs once.
		if (this.IsRewarded && this.IsClosed) {
			this.IsRewarded = false;
			this.IsClosed = false;
			Debug.Log("YES!!!");	
			playAdMovieComp();
		} else if (this.IsClosed) {
			this.IsClosed = false;
			playMovieFailed();
		}		
	}
	
	private void RequestRewardBasedVideo()
	{		
		string appId = "unexpected_platform";
		
		// The app id comes from AdMobManager and initializes the SDK.
		appId = SingletonMonoBehaviour<AdMobManager>.Instance.Android_AppId;
		
		// Test mode replaces the app id here and the unit id further down.
		if(isTestMode){
			appId = TEST_ANDROID_APP_ID;
		}
		
		// 広告アプリID登録
		MobileAds.Initialize(appId);
		
		// ユニットIDをリクエストしている細かいインスタンスのようで、初回のインスタンス取得しておないと処理できない模様
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		// 広告をリクエスト
		AdRequest request = new AdRequest.Builder().Build();
	
		// 広告のイベント登録
		if (!rewardBasedEventHandlersSet)
		{
			this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
			this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
			this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
			this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
			this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
			this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
			this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
			rewardBasedEventHandlersSet = true;
		}		
		
		string unitId = "unexpected_platform";
		unitId = Android_MovieAd;
		
		if(isTestMode){
			unitId = TEST_ANDROID_UNIT_ID;
		}
		
		// 動画広告の取得処理のみ。動画の再生には別途、表示する直前にShow()を実行する
		// 広告がリクエストされた結果は以下の成功又は失敗のイベントで受け取る
		// 成功：OnAdLoaded
		// 失敗：OnAdFailedToLoad
		this.rewardBasedVideo.LoadAd(request, unitId);
	}
	
	/// <summary>
	/// The type is stored before Show so that the later completion or failure reaches the right
	/// scene. If no video has loaded, the failure path runs at once, and that path also starts a
	/// new load.
	/// </summary>
	public void playMovieAd(MOVIE_AD_TYPE movieAdType){
		_movieAdType = movieAdType;
		
		if(this.rewardBasedVideo.IsLoaded()){
			this.rewardBasedVideo.Show();
		}else{
			playMovieFailed();
		}
	}

	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		// The coroutine only logs after one second; nothing else reacts to a successful load.
		StartCoroutine(callBackTest());
    }

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{  
		// The reload is paced by the network poll instead of being retried immediately.
		StartCoroutine(_waitConnectReward());
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// This only sets a flag, and Update decides whether the close counts as completion or
		// failure.
		IsClosed = true;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
		IsRewarded = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
    }
	
	public void playAdMovieComp(){	
		// Both title-scene types call the same TitleSceneManager method, and NONE matches no case
		// and only reloads. GameObject.Find returns null when the named object is not in the
		// loaded scene, so each case needs that object present.
		switch(_movieAdType){
		case MOVIE_AD_TYPE.MOSHI_START:
			TitleSceneManager t1 = GameObject.Find("ObjTitleManager").GetComponent<TitleSceneManager>();
			t1.playAdMovieAfter();
			break;	
		case MOVIE_AD_TYPE.CHANGE_DARK_MODE:
			TitleSceneManager t = GameObject.Find("ObjTitleManager").GetComponent<TitleSceneManager>();
			t.playAdMovieAfter();
			break;
		case MOVIE_AD_TYPE.CHECK_PLUS:
			MainSceneManager m = GameObject.Find("ObjMainManager").GetComponent<MainSceneManager>();
			m.playAdMovieAfter();
			break;
		}
				
		// Reloading here keeps a video ready for the next playMovieAd, whatever the type was.
		RequestRewardBasedVideo();
	}
	
	private void playMovieFailed(){
		switch(_movieAdType){
		case MOVIE_AD_TYPE.CHANGE_DARK_MODE:
		case MOVIE_AD_TYPE.MOSHI_START:
			TitleSceneManager t = GameObject.Find("ObjTitleManager").GetComponent<TitleSceneManager>();
			t.playAdMovieFailedAfter();
			break;
		case MOVIE_AD_TYPE.CHECK_PLUS:
			MainSceneManager m = GameObject.Find("ObjMainManager").GetComponent<MainSceneManager>();
			m.playAdMovieFailedAfter();
			break;
		}
				
		RequestRewardBasedVideo();		
	}
	
	/// <summary>
	/// Checks once a second with no limit, reloads once when any connection is reported, and then
	/// ends.
	/// </summary>
	private IEnumerator _waitConnectReward() {
		while(true){	
			yield return new WaitForSeconds(1.0f);
	
			if(Application.internetReachability != NetworkReachability.NotReachable){
				RequestRewardBasedVideo();
				break;
			}
		}
	}
	
	public MOVIE_AD_TYPE getMovieAdType(){
		return _movieAdType;
	}

	private IEnumerator callBackTest() {
			yield return new WaitForSeconds(1.0f);
			
			Debug.Log("動画ロード完了");
	}

}
