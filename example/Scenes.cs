/*
 * Builds the object trees of TitleScene, MiddleScene and MainScene in code. Each object gets the
 * name the scripts look it up by, and each script's serialized fields are set through fill, which
 * writes them by reflection the way the inspector would. register hands Engine one builder per
 * scene name. The title builder also creates the kept manager objects and the interstitial prefab
 * before its own UI. The helpers obj, image, button and text each make a named child at a local
 * position, so the positions chosen here decide what Program's screen printout counts as visible.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds the three scenes that the scripts load by name, as the game's scenes hold
/// them (objects named as the scripts look them up, every serialized field filled, blank sprites).
/// Panels that the scripts show later start active and off-screen.
/// </summary>
public static class Scenes
{
	/// <summary>Where off-screen panels wait.</summary>
	const float OFF_SCREEN_X = 5000f;

	/// <summary>
	/// AudioManager.PlaySE picks a clip by comparing clip names with the requested name. A sound
	/// the scripts ask for therefore needs a clip of that name loaded from this list; otherwise
	/// PlaySE only logs it.
	/// </summary>
	static readonly string[] SE_NAMES = { "se_main", "se_interstitial", "se_comp", "se_toggle", "se_correct", "se_incorrect", "se_check", "se_page", "se_count", "se_dodon" };

	/// <summary>
	/// Program.Main calls this before it loads TitleScene, so every name is known before the first
	/// load by name.
	/// </summary>
	public static void register()
	{
		Engine.RegisterScene("TitleScene", buildTitleScene);
		Engine.RegisterScene("MiddleScene", buildMiddleScene);
		Engine.RegisterScene("MainScene", buildMainScene);
	}

	#region タイトル
	static void buildTitleScene()
	{
		// Runs on every build of TitleScene, so coming back to the title creates these objects
		// again. AudioManager.Awake, for one, then destroys the new AudioManager component but
		// leaves its GameObject and AudioSource in place.
		buildKeptObjects();

		GameObject canvas = obj("Canvas", null);
		Image pnlBackGround = image("PnlBackGround", canvas);
		Image pnlTitle = image("PnlTitle", canvas);
		Image imgMoshiLock = image("ImgMoshiLock", pnlTitle.gameObject, 300f, 600f);
		// These start empty, and Program.printScreen lists only texts with content, so they appear
		// only after a script writes them.
		TextMeshProUGUI txtMoshiResult1 = text("TxtMoshiResult1", pnlTitle.gameObject, "", 0f, 560f);
		TextMeshProUGUI txtMoshiResult2 = text("TxtMoshiResult2", pnlTitle.gameObject, "", 0f, 520f);
		TextMeshProUGUI txtMoshiResult3 = text("TxtMoshiResult3", pnlTitle.gameObject, "", 0f, 480f);

		// カテゴリ一覧（スクロール内容）
		GameObject scrlContent = obj("ScrlContent", pnlTitle.gameObject);
		scrlContent.AddComponent<ScrollRectClamp>();
		// Categories 1 to 16 followed by 99, 17 buttons in all; index 16 holds 99.
		int[] categories = Enumerable.Range(1, 16).Concat(new[] { 99 }).ToArray();
		Button[] btnCategoryIssue = new Button[categories.Length];
		for (int i = 0; i < categories.Length; i++)
		{
			// Two-digit suffix for object names: 1 gives "01" and 99 gives "99", so the objects
			// are BtnCategory01 to BtnCategory16 plus BtnCategory99.
			string no = categories[i].ToString("00");
			// Buttons stack downward 120 apart: i = 0 sits at y = 300, and i = 16 at 300 - 1920 =
			// -1620.
			Button btn = button("BtnCategory" + no, scrlContent, 0f, 300f - i * 120f);
			GameObject b = btn.gameObject;
			CategoryButtonManager mngr = b.AddComponent<CategoryButtonManager>();
			// Field names such as txtCateroryNm are spelled exactly as the script declares them,
			// and fill throws MissingFieldException on any name it cannot find. categoryNo
			// receives a boxed int, so that field must accept an int.
			fill(mngr,
				"txtCateroryNm", text("TxtCategoryNm" + no, b, "", 0f, 20f),
				"txtCateroryNo", text("TxtCategoryNo" + no, b, "", -400f, 20f),
				"imgStar", image("ImgStar" + no, b, 400f, 0f),
				"imgGageBase", image("ImgGageBase" + no, b, 0f, -40f, 200f, 5f),
				"imgGageIncorrect", image("ImgGageIncorrect" + no, b, 0f, -40f, 0f, 5f),
				"imgGageCorrect", image("ImgGageCorrect" + no, b, 0f, -40f, 0f, 5f),
				"categoryNo", categories[i],
				"sprtBlackStar", sprite("star_black"),
				"sprtSilverStar", sprite("star_silver"),
				"sprtGoldStar", sprite("star_gold"));
			// Only the category-99 button gets this extra lock image, and no filled field points
			// to it.
			if (categories[i] == 99)
			{
				image("ImgBigIssueLock", b, 300f, 0f);
			}
			// The array keeps the order of categories, so btnCategoryIssue[i] is the button for
			// categories[i].
			btnCategoryIssue[i] = btn;
		}

		// Made before the panels because SettingController and PopUpController both receive it in
		// fill. Its TitleSceneManager is attached and filled further down, once the panels that
		// manager is given exist.
		GameObject objTitleMngr = new GameObject("ObjTitleManager");

		// 設定画面
		GameObject pnlSetting = image("PnlSetting", canvas, OFF_SCREEN_X, 0f).gameObject;
		text("TxtSettingTitle", pnlSetting, "アプリ設定", 0f, 800f);
		GameObject objSettingDarkMode = obj("ObjSettingDarkMode", pnlSetting, 0f, 400f);
		// Program.visible walks up the parents and hides anything under a CanvasGroup whose alpha
		// is 0 or below. This group can therefore hide the dark-mode row, including
		// BtnSettingScreenMode and ImgDarkModeLock, which are parented to it.
		objSettingDarkMode.AddComponent<CanvasGroup>();
		GameObject objSettingButtonDesign = obj("ObjSettingButtonDesign", pnlSetting, 0f, -500f);
		text("TxtSettingButtonDesign", objSettingButtonDesign, "正誤ボタンデザイン", 0f, 100f);
		// Created here because SettingController's fill needs it; PopUpController is added to it
		// afterwards.
		GameObject pnlPopUp = image("PnlPopUp", canvas, OFF_SCREEN_X, 0f).gameObject;
		SettingController settingCtrl = pnlSetting.AddComponent<SettingController>();
		fill(settingCtrl,
			"objTitleMngr", objTitleMngr,
			"pnlPopUp", pnlPopUp,
			"btnSettingVibe", button("BtnSettingVibe", pnlSetting, 300f, 600f),
			"btnSettingNextMode", button("BtnSettingNextMode", pnlSetting, 300f, 500f),
			"btnSettingScreenMode", button("BtnSettingScreenMode", objSettingDarkMode, 300f, 0f),
			"btnSettingIssueSpeed", button("BtnSettingIssueSpeed", pnlSetting, 300f, 300f),
			"btnSettingFontSizeS", button("BtnSettingFontSizeS", pnlSetting, 100f, 200f),
			"btnSettingFontSizeM", button("BtnSettingFontSizeM", pnlSetting, 200f, 200f),
			"btnSettingFontSizeL", button("BtnSettingFontSizeL", pnlSetting, 300f, 200f),
			"sprtButtonOn", sprite("btn_on"),
			"sprtButtonOff", sprite("btn_off"),
			"sprtButtonOnType", sprite("btn_on_type"),
			"sprtButtonOnAll", sprite("btn_on_all"),
			"objSettingDarkMode", objSettingDarkMode,
			"imgDarkModeLock", image("ImgDarkModeLock", objSettingDarkMode, 400f, 0f).gameObject,
			"objSettingButtonDesign", objSettingButtonDesign,
			"btnSettingButtonDesignA", button("BtnSettingButtonDesignA", objSettingButtonDesign, -150f, 0f),
			"btnSettingButtonDesignB", button("BtnSettingButtonDesignB", objSettingButtonDesign, 150f, 0f),
			"imgButtonDesignCursol", image("ImgButtonDesignCursol", objSettingButtonDesign, 0f, -80f));

		// 共通ポップアップ
		PopUpController popUpCtrl = pnlPopUp.AddComponent<PopUpController>();
		Image imgPopUpFrame = image("ImgPopUpFrame", pnlPopUp);
		// The type-select and review frames carry fixed texts with no script field of their own;
		// only the frames themselves are handed to PopUpController.
		Image imgMoshiTypeSelectFrame = image("ImgMoshiTypeSelectFrame", pnlPopUp);
		text("TxtMoshiTypeSelect", imgMoshiTypeSelectFrame.gameObject, "模試の形式を選択してください", 0f, 200f);
		text("TxtMoshiType1", imgMoshiTypeSelectFrame.gameObject, "1:一問一答形式", 0f, 0f);
		text("TxtMoshiType2", imgMoshiTypeSelectFrame.gameObject, "2:本番形式", 0f, -100f);
		Image imgPleaseReviewFrame = image("ImgPleaseReviewFrame", pnlPopUp);
		text("TxtPleaseReview", imgPleaseReviewFrame.gameObject, "アプリを応援していただけますか？", 0f, 200f);
		text("TxtReview", imgPleaseReviewFrame.gameObject, "レビューする", 0f, 0f);
		text("TxtDontReview", imgPleaseReviewFrame.gameObject, "今はしない", 0f, -100f);
		fill(popUpCtrl,
			"objTitleMngr", objTitleMngr,
			"pnlSetting", pnlSetting,
			"imgProgress", image("ImgProgress", pnlPopUp),
			"imgPopUpFrame", imgPopUpFrame,
			"txtPopUp", text("TxtPopUp", imgPopUpFrame.gameObject, "", 0f, 100f),
			"objPopUpButtonA", popUpButtonA(imgPopUpFrame.gameObject),
			"objPopUpButtonB", popUpButtonB(imgPopUpFrame.gameObject),
			"imgMoshiTypeSelectFrame", imgMoshiTypeSelectFrame,
			"imgPleaseReviewFrame", imgPleaseReviewFrame,
			"sprtProgress", progressSprites());

		TitleSceneManager titleMngr = objTitleMngr.AddComponent<TitleSceneManager>();
		fill(titleMngr,
			"pnlSetting", pnlSetting,
			"pnlPopUp", pnlPopUp,
			"pnlTitle", pnlTitle.gameObject,
			"pnlBackGround", pnlBackGround.gameObject,
			"imgMoshiLock", imgMoshiLock,
			"txtMoshiResult1", txtMoshiResult1,
			"txtMoshiResult2", txtMoshiResult2,
			"txtMoshiResult3", txtMoshiResult3,
			"scrlContent", scrlContent,
			"btnCategoryIssue", btnCategoryIssue);

		fill(new GameObject("ObjTitleTapManager").AddComponent<TitleTapManager>(), "objTitleMngr", objTitleMngr);
	}

	/// <summary>
	/// The objects that the title scene holds and the scripts keep across scene loads; their own
	/// code keeps one of each.
	/// </summary>
	static void buildKeptObjects()
	{
		// An empty array rather than null, so code that loops over the fonts runs zero times.
		new GameObject("GlobalData").AddComponent<GlobalData>().fontAsset = new TMP_FontAsset[0];

		// The prefab is built afresh on each title build and handed to CommonUtil as its
		// interstitial template.
		fill(new GameObject("CommonUtil").AddComponent<CommonUtil>(), "objCrispInterstitial_prfb", crispInterstitialPrefab());
		new GameObject("CheckUtil").AddComponent<CheckUtil>();

		GameObject audio = new GameObject("AudioManager");
		audio.AddComponent<AudioSource>();
		// The AudioSource is added first so that AudioManager.Awake, which fetches it with
		// GetComponent, finds it whenever Awake runs. Each name in SE_NAMES is loaded as an
		// AudioClip asset.
		fill(audio.AddComponent<AudioManager>(), "seClips", SE_NAMES.Select(n => Engine.Asset<AudioClip>(n)).ToArray());

		AdMobManager adMob = new GameObject("AdMobManager").AddComponent<AdMobManager>();
		adMob.Android_AppId = "ca-app-pub-example~app";
		adMob.Android_BannerH = "ca-app-pub-example/banner-top";
		adMob.Android_BannerF = "ca-app-pub-example/banner-bottom";
		adMob.Android_Interstitial = "ca-app-pub-example/interstitial";

		// The rewarded video's ad unit id; MOVIE_AD_UNIT_ID (even empty) replaces it.
		AdMobMovieAdManager movieAd = new GameObject("AdMobMovieAdManager").AddComponent<AdMobMovieAdManager>();
		movieAd.Android_MovieAd = Environment.GetEnvironmentVariable("MOVIE_AD_UNIT_ID") ?? "ca-app-pub-example/rewarded";

		new GameObject("UnityAnalyticsManager").AddComponent<UnityAnalyticsManager>();
	}

	/// <summary>自社インタースティシャル（プレハブ）</summary>
	static GameObject crispInterstitialPrefab()
	{
		GameObject prefab = new GameObject("ObjCrispInterstitial");
		CrispInterstitialController ctrl = prefab.AddComponent<CrispInterstitialController>();
		fill(ctrl,
			"imgCrispAppImage", image("ImgCrispAppImage", prefab),
			"sprtInterstitialBP", sprite("interstitial_bonus_peka"),
			"sprtInterstitialPG", sprite("interstitial_plus_god"),
			"sprtInterstitialIGC", sprite("interstitial_ichi_game_combo"));
		text("TxtCrispClose", prefab, "×", 450f, 850f);
		Engine.MakePrefab(prefab);
		return prefab;
	}
	#endregion

	#region 中間
	static void buildMiddleScene()
	{
		GameObject canvas = obj("Canvas", null);
		Image imgBackGround = image("ImgBackGround", canvas);
		Image imgOverGround = image("ImgOverGround", canvas);
		// Starts as transparent black with alpha 0, so the overlay covers nothing at first.
		imgOverGround.color = new Color(0f, 0f, 0f, 0f);
		fill(new GameObject("ObjMiddleManager").AddComponent<MiddleSceneManager>(),
			"imgBackGround", imgBackGround,
			"imgOverGround", imgOverGround);
	}
	#endregion

	#region メイン
	static void buildMainScene()
	{
		// MainSceneManager, LocalData and DataController share this object. The display, result,
		// popup and tap controllers each receive it as objMainMngr.
		GameObject objMainMngr = new GameObject("ObjMainManager");
		MainSceneManager mainMngr = objMainMngr.AddComponent<MainSceneManager>();
		objMainMngr.AddComponent<LocalData>();
		objMainMngr.AddComponent<DataController>();

		GameObject canvas = obj("Canvas", null);
		MainDispController disp = canvas.AddComponent<MainDispController>();
		GameObject pnlBackGround = image("PnlBackGround", canvas).gameObject;
		Image imgBackGround = image("ImgBackGround", canvas);

		// ヘッダー
		TextMeshProUGUI txtCategory = text("TxtCategory", canvas, "", 0f, 850f);
		TextMeshProUGUI txtIssueNumDetail = text("TxtIssueNumDetail", canvas, "", 0f, 800f);
		TextMeshProUGUI txtIssueNum = text("TxtIssueNum", canvas, "", 400f, 850f);
		// Each gauge starts at zero width over a base at the same position: this one over a base
		// 400 wide, the check gauge below over one 200 wide.
		Image imgIssueNumGageBase = image("ImgIssueNumGageBase", canvas, 0f, 760f, 400f, 10f);
		Image imgIssueNumGage = image("ImgIssueNumGage", canvas, 0f, 760f, 0f, 10f);
		Button btnCheck = button("BtnCheck", canvas, -400f, 700f);
		Image imgCheck = image("ImgCheck", btnCheck.gameObject);
		TextMeshProUGUI txtCheck = text("TxtCheck", btnCheck.gameObject, "チェック", 0f, -60f);
		Image imgCheckGageBase = image("ImgCheckGageBase", canvas, -250f, 700f, 200f, 10f);
		Image imgCheckGage = image("ImgCheckGage", canvas, -250f, 700f, 0f, 10f);

		// 問題
		GameObject objIssue = obj("ObjIssue", canvas, 0f, 300f);
		// ObjIssue, ObjIssueImage, ObjBigIssue, TxtIssueB, the commentary frame and the countdown
		// gauge each get a CanvasGroup. Its alpha can hide the object and everything below it in
		// Program.visible.
		objIssue.AddComponent<CanvasGroup>();
		TextMeshProUGUI txtIssue = text("TxtIssue", objIssue);
		GameObject objIssueImage = obj("ObjIssueImage", objIssue, 300f, 0f);
		objIssueImage.AddComponent<CanvasGroup>();
		Image imgIssueImage = image("ImgIssueImage", objIssueImage);

		// 大問
		GameObject objBigIssue = obj("ObjBigIssue", canvas, 0f, 300f);
		objBigIssue.AddComponent<CanvasGroup>();
		Image imgBigIssueBase = image("ImgBigIssueBase", objBigIssue);
		// The A and B images share one position, (0, 200) inside ObjBigIssue.
		Image imgBigIssueA = image("ImgBigIssueA", objBigIssue, 0f, 200f);
		Image imgBigIssueB = image("ImgBigIssueB", objBigIssue, 0f, 200f);
		TextMeshProUGUI txtIssueA = text("TxtIssueA", objBigIssue, "", 0f, 0f);
		TextMeshProUGUI txtIssueB = text("TxtIssueB", objBigIssue, "", 0f, -150f);
		txtIssueB.gameObject.AddComponent<CanvasGroup>();
		// Its three ImgIssueSubNum images are made in the fill call below, stacked 50 apart at y =
		// 0, -50 and -100.
		GameObject objIssueSubMark = obj("ObjIssueSubMark", objBigIssue, -450f, -150f);

		// 解説
		Image imgCommentaryFrame = image("ImgCommentaryFrame", canvas, 0f, -200f);
		imgCommentaryFrame.gameObject.AddComponent<CanvasGroup>();
		TextMeshProUGUI txtAnswerResult = text("TxtAnswerResult", imgCommentaryFrame.gameObject, "", 0f, 100f);
		TextMeshProUGUI txtCorrectAnswer = text("TxtCorrectAnswer", imgCommentaryFrame.gameObject, "", 0f, 50f);
		TextMeshProUGUI txtCommentary = text("TxtCommentary", imgCommentaryFrame.gameObject, "", 0f, 0f);
		Image imgAnswerResult = image("ImgAnswerResult", canvas, 0f, 300f);

		// フッター
		GameObject pnlFotter = obj("PnlFotter", canvas, 0f, -800f);
		Button btnSeiGo_Sei = button("BtnSeiGo_Sei", pnlFotter, -200f, 0f);
		Button btnSeiGo_Go = button("BtnSeiGo_Go", pnlFotter, 200f, 0f);
		Button btnNext = button("BtnNext", canvas, 0f, -550f);
		TextMeshProUGUI txtBtnNextText = text("TxtBtnNextText", btnNext.gameObject);
		// The screen-tap button sits at the canvas centre with the default 100 by 100 size; its
		// image and prompt text are placed 550 below it.
		Button btnNextScreen = button("BtnNextScreen", canvas, 0f, 0f);
		Image imgNextScreenText = image("ImgNextScreenText", btnNextScreen.gameObject, 0f, -550f);
		text("TxtNextScreen", btnNextScreen.gameObject, "画面をタップして次へ", 0f, -550f);

		// カウントダウン
		Image imgCountDownGage = image("ImgCountDownGage", canvas, 0f, 300f);
		imgCountDownGage.gameObject.AddComponent<CanvasGroup>();
		TextMeshProUGUI txtCountDownNum = text("TxtCountDownNum", imgCountDownGage.gameObject);

		fill(disp,
			"objMainMngr", objMainMngr,
			"pnlBackGround", pnlBackGround,
			"pnlFotter", pnlFotter,
			"btnNext", btnNext,
			"btnNextScreen", btnNextScreen,
			"txtBtnNextText", txtBtnNextText,
			"imgNextScreenText", imgNextScreenText,
			"imgAnswerResult", imgAnswerResult,
			"sprtAnswerResultCorrect", sprite("answer_correct"),
			"sprtAnswerResultIncorrect", sprite("answer_incorrect"),
			"imgCommentaryFrame", imgCommentaryFrame,
			"objIssue", objIssue,
			"objBigIssue", objBigIssue,
			"txtIssue", txtIssue,
			"txtCommentary", txtCommentary,
			"txtCorrectAnswer", txtCorrectAnswer,
			"txtAnswerResult", txtAnswerResult,
			"txtIssueNum", txtIssueNum,
			"imgIssueNumGageBase", imgIssueNumGageBase,
			"imgIssueNumGage", imgIssueNumGage,
			"btnSeiGo_Sei", btnSeiGo_Sei,
			"btnSeiGo_Go", btnSeiGo_Go,
			"txtIssueA", txtIssueA,
			"txtIssueB", txtIssueB,
			"imgCheck", imgCheck,
			"imgCheckGageBase", imgCheckGageBase,
			"imgCheckGage", imgCheckGage,
			"txtCheck", txtCheck,
			"imgBackGround", imgBackGround,
			"objIssueImage", objIssueImage,
			"imgIssueImage", imgIssueImage,
			"imgBigIssueBase", imgBigIssueBase,
			"imgBigIssueA", imgBigIssueA,
			"imgBigIssueB", imgBigIssueB,
			"objIssueSubMark", objIssueSubMark,
			"imgIssueSubNum1", image("ImgIssueSubNum1", objIssueSubMark, 0f, 0f),
			"imgIssueSubNum2", image("ImgIssueSubNum2", objIssueSubMark, 0f, -50f),
			"imgIssueSubNum3", image("ImgIssueSubNum3", objIssueSubMark, 0f, -100f),
			"txtCategory", txtCategory,
			"txtIssueNumDetail", txtIssueNumDetail,
			"sprtCheck", sprite("check_on"),
			"sprtCheckNone", sprite("check_off"),
			"sprtBtnSeiGoW_Sei", sprite("btn_seigo_w_sei"),
			"sprtBtnSeiGoW_Go", sprite("btn_seigo_w_go"),
			"sprtBtnSeiGoG_Sei", sprite("btn_seigo_g_sei"),
			"sprtBtnSeiGoG_Go", sprite("btn_seigo_g_go"),
			"imgCountDownGage", imgCountDownGage,
			"txtCountDownNum", txtCountDownNum);

		// 結果画面
		GameObject pnlResult = image("PnlResult", canvas, OFF_SCREEN_X, 0f).gameObject;
		ResultController resultCtrl = pnlResult.AddComponent<ResultController>();
		TextMeshProUGUI txtCorrectCount = text("TxtCorrectCount", pnlResult, "", 0f, 600f);
		GameObject objResultNormal = obj("ObjResultNormal", pnlResult);
		Button btnResultCheck = button("BtnResultCheck", objResultNormal, 0f, 400f);
		text("TxtResultCheck", btnResultCheck.gameObject, "不正解の問題にチェックをつける");
		Button btnCrispBigBanner = button("BtnCrispBigBanner", objResultNormal, 0f, -300f);
		GameObject objResultButtonA = obj("ObjResultButtonA", objResultNormal, 0f, -600f);
		text("TxtRetry", objResultButtonA, "もう一度", -300f, 0f);
		text("TxtShare", objResultButtonA, "シェア", 0f, 0f);
		text("TxtReturnToTitle", objResultButtonA, "タイトルへ", 300f, 0f);
		GameObject objResultMoshi = obj("ObjResultMoshi", pnlResult);
		TextMeshProUGUI txtMoshiScore = text("TxtMoshiScore", objResultMoshi, "", 0f, 700f);
		// 90 texts in a grid of 5 columns 200 apart and rows 40 apart. For i = 7, (i - 1) % 5 = 1
		// gives x = -250 and (i - 1) / 5 = 1 gives y = 560; i = 90 lands at (350, -80). Their
		// names use two digits, TxtMoshiResult01 to TxtMoshiResult90, so they differ from the
		// title's TxtMoshiResult1 to 3.
		TextMeshProUGUI[] txtMoshiResult = Enumerable.Range(1, 90)
			.Select(i => text("TxtMoshiResult" + i.ToString("00"), objResultMoshi, "", -450f + (i - 1) % 5 * 200f, 600f - (i - 1) / 5 * 40f))
			.ToArray();
		// Five rows, b = 1 to 5, of four texts each, s = 0 to 3. TxtMoshiResultBig02_3 sits at x =
		// -450 + 600 = 150 and y = -200 - 100 = -300. Row b is handed to field txtMoshiResultBig0b
		// as index b - 1.
		TextMeshProUGUI[][] txtMoshiResultBig = Enumerable.Range(1, 5)
			.Select(b => Enumerable.Range(0, 4)
				.Select(s => text("TxtMoshiResultBig" + b.ToString("00") + "_" + s, objResultMoshi, "", -450f + s * 200f, -200f - b * 50f))
				.ToArray())
			.ToArray();
		Image imgResult = image("ImgResult", objResultMoshi, 300f, 700f);
		GameObject objResultButtonB = obj("ObjResultButtonB", objResultMoshi, 0f, -700f);
		text("TxtReturnToTitleMoshi", objResultButtonB, "タイトルへ");
		fill(resultCtrl,
			"objMainMngr", objMainMngr,
			"txtCorrectCount", txtCorrectCount,
			"btnResultCheck", btnResultCheck,
			"btnCrispBigBanner", btnCrispBigBanner,
			"imgResult", imgResult,
			"objResultButtonA", objResultButtonA,
			"objResultButtonB", objResultButtonB,
			"sprtCrispBigBanner_BP", sprite("big_banner_bonus_peka"),
			"sprtCrispBigBanner_PG", sprite("big_banner_plus_god"),
			"sprtCrispBigBanner_IGC", sprite("big_banner_ichi_game_combo"),
			"objResultNormal", objResultNormal,
			"objResultMoshi", objResultMoshi,
			"txtMoshiScore", txtMoshiScore,
			"txtMoshiResult", txtMoshiResult,
			"txtMoshiResultBig01", txtMoshiResultBig[0],
			"txtMoshiResultBig02", txtMoshiResultBig[1],
			"txtMoshiResultBig03", txtMoshiResultBig[2],
			"txtMoshiResultBig04", txtMoshiResultBig[3],
			"txtMoshiResultBig05", txtMoshiResultBig[4],
			"sprtResultGokaku", sprite("stamp_gokaku"),
			"sprtResultFugokaku", sprite("stamp_fugokaku"));

		// ポップアップ
		GameObject pnlMainPopUp = image("PnlMainPopUp", canvas).gameObject;
		MainPopUpController popUpCtrl = pnlMainPopUp.AddComponent<MainPopUpController>();
		Image imgPopUpFrame = image("ImgPopUpFrame", pnlMainPopUp);
		fill(popUpCtrl,
			"objMainMngr", objMainMngr,
			"imgProgress", image("ImgProgress", pnlMainPopUp),
			"imgPopUpFrame", imgPopUpFrame,
			"objPopUpButtonA", popUpButtonA(imgPopUpFrame.gameObject),
			"objPopUpButtonB", popUpButtonB(imgPopUpFrame.gameObject),
			"txtPopUp", text("TxtPopUp", imgPopUpFrame.gameObject, "", 0f, 100f),
			"sprtProgress", progressSprites());

		// btnCehck is spelled as the field is declared; fill would throw on any other spelling.
		fill(mainMngr,
			"canvas", canvas,
			"pnlResult", pnlResult,
			"pnlMainPopUp", pnlMainPopUp,
			"btnCehck", btnCheck);

		fill(new GameObject("ObjMainTapManager").AddComponent<MainTapManager>(), "objMainMngr", objMainMngr);
	}
	#endregion

	#region 部品
	/// <summary>
	/// The category list's ScrollRect, as far as the scripts meet it: it keeps the content between
	/// the list's top (0) and its end (1684, where TitleSceneManager.scrollToBottom puts it).
	/// </summary>
	class ScrollRectClamp : MonoBehaviour
	{
		/// <summary>
		/// Runs every frame and pulls the content's y back into 0..1684: y = 2000 becomes 1684, and
		/// y = -30 becomes 0. x is kept, and z becomes 0 through the Vector2 assignment.
		/// </summary>
		void Update()
		{
			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector2(pos.x, Math.Max(0f, Math.Min(1684f, pos.y)));
		}
	}

	/// <summary>
	/// Both popup button groups are placed at (0, -200) in the same frame, so A and B overlap.
	/// </summary>
	static GameObject popUpButtonA(GameObject frame)
	{
		GameObject a = obj("ObjPopUpButtonA", frame, 0f, -200f);
		text("TxtPopUpOK", a, "OK");
		return a;
	}

	static GameObject popUpButtonB(GameObject frame)
	{
		GameObject b = obj("ObjPopUpButtonB", frame, 0f, -200f);
		text("TxtPopUpYes", b, "はい", -150f, 0f);
		text("TxtPopUpNo", b, "いいえ", 150f, 0f);
		return b;
	}

	static Sprite[] progressSprites()
	{
		// Eight sprites, progress_0 to progress_7.
		return Enumerable.Range(0, 8).Select(i => sprite("progress_" + i)).ToArray();
	}

	static GameObject obj(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		// SetParent with false keeps the local values, so the localPosition set next is relative
		// to the parent. With no parent the object stays at the root.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector2(x, y);
		return go;
	}

	static Image image(string name, GameObject parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
	{
		GameObject go = obj(name, parent, x, y);
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go.AddComponent<Image>();
	}

	static Button button(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		Image img = image(name, parent, x, y);
		// A button is an image object with a Button added, so it also gets the 100 by 100 default
		// size.
		return img.gameObject.AddComponent<Button>();
	}

	static TextMeshProUGUI text(string name, GameObject parent, string value = "", float x = 0f, float y = 0f)
	{
		TextMeshProUGUI txt = obj(name, parent, x, y).AddComponent<TextMeshProUGUI>();
		txt.text = value;
		return txt;
	}

	static Sprite sprite(string name)
	{
		return Engine.Asset<Sprite>(name);
	}

	/// <summary>Fills serialized fields by name, as the inspector does: pairs of name and value.</summary>
	static void fill(Component target, params object[] namesAndValues)
	{
		// Steps over pairs. An odd count makes the last read of namesAndValues[i + 1] throw
		// IndexOutOfRangeException, and a non-string at an even index fails the cast.
		for (int i = 0; i < namesAndValues.Length; i += 2)
		{
			string name = (string)namesAndValues[i];
			// Finds instance fields, public or not, of the component's own type. A private field
			// declared only on a base class is not found this way, so the next line throws for it.
			FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field == null) throw new MissingFieldException(target.GetType().Name, name);
			// FieldInfo.SetValue throws ArgumentException when the value cannot be stored in the
			// field's type.
			field.SetValue(target, namesAndValues[i + 1]);
		}
	}
	#endregion
}
