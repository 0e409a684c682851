/*
 * Shows a full-screen promotion for one of three apps, chosen at random. Awake picks the app and
 * clears the image, and Start plays a sound and shows that app's sprite. Tapping maps the chosen
 * app to the shared store enum and opens its store page, and thisDestroy removes the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrispInterstitialController : MonoBehaviour {

	public enum INTERSTITIAL_CRISP_APP
	{
		NONE = 0,
		BONUS_PEKA = 1,
		PLUS_GOD = 2,
		ICHI_GAME_COMBO = 3
	}

	INTERSTITIAL_CRISP_APP _interstitialCrispApp;												///< インタースティシャル、クリスピーアプリ

	[SerializeField] Image imgCrispAppImage;													///< クリスピーアプリ画像
	[SerializeField] Sprite sprtInterstitialBP;													///< インタースティシャル画像：BP
	[SerializeField] Sprite sprtInterstitialPG;													///< インタースティシャル画像：PG
	[SerializeField] Sprite sprtInterstitialIGC;												///< インタースティシャル画像：IGC

	void Awake() {
		init();
	}

	void Start() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_interstitial");

		setCrispAppImage(_interstitialCrispApp);
	}

	void Update() {

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init() {
		// Random.Range with ints excludes the upper bound, so 0, 1 and 2 can each come up and the
		// default branch is not reached.
		switch(Random.Range(0,3)){
			case 0:
				this._interstitialCrispApp = INTERSTITIAL_CRISP_APP.BONUS_PEKA;
				break;
			case 1:
				this._interstitialCrispApp = INTERSTITIAL_CRISP_APP.PLUS_GOD;
				break;
			case 2:
				this._interstitialCrispApp = INTERSTITIAL_CRISP_APP.ICHI_GAME_COMBO;
				break;
			default :
				break;
		}

		// The image stays empty until Start sets it, so calling init after Start picks a new app
		// but leaves no sprite shown.
		this.imgCrispAppImage.sprite = null;
	}

	/// <summary>
	/// クリスピーアプリ画像セット
	/// </summary>
	void setCrispAppImage(INTERSTITIAL_CRISP_APP interstitialCrispApp) {
		Sprite sprtImage = null;

		switch(interstitialCrispApp) {
			case INTERSTITIAL_CRISP_APP.BONUS_PEKA:
				sprtImage = sprtInterstitialBP;
				break;
			case INTERSTITIAL_CRISP_APP.PLUS_GOD:
				sprtImage = sprtInterstitialPG;
				break;
			case INTERSTITIAL_CRISP_APP.ICHI_GAME_COMBO:
				sprtImage = sprtInterstitialIGC;
				break;
			default :
				break;
		}

		this.imgCrispAppImage.sprite = sprtImage;
	}

	/// <summary>
	/// 自己破壊
	/// </summary>
	public void thisDestroy() {
		Destroy(this.gameObject);
	}

	/// <summary>
	/// ストアへ
	/// </summary>
	public void tapToStore() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

		CommonUtil.CRISP_APP crispApp = CommonUtil.CRISP_APP.NONE;

		// Each local value maps to the CommonUtil value of the same name; NONE stays NONE.
		switch(this._interstitialCrispApp) {
			case INTERSTITIAL_CRISP_APP.BONUS_PEKA:
				crispApp = CommonUtil.CRISP_APP.BONUS_PEKA;
				break;
			case INTERSTITIAL_CRISP_APP.PLUS_GOD:
				crispApp = CommonUtil.CRISP_APP.PLUS_GOD;
				break;
			case INTERSTITIAL_CRISP_APP.ICHI_GAME_COMBO:
				crispApp = CommonUtil.CRISP_APP.ICHI_GAME_COMBO;
				break;
			default:
				break;
		}

		SingletonMonoBehaviour<CommonUtil>.Instance.toStore(crispApp);
	}
}
