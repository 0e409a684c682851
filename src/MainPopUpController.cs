/*
 * Drives a full-screen overlay that first plays a frame-by-frame progress animation and then,
 * depending on what started it, shows a message popup or closes itself. startProgress stores a
 * PROGRESS_TYPE and steps through sprtProgress on timed DOTween callbacks. When the frames run
 * out, the image fades and control passes to MainSceneManager.progressAfter, which does the data
 * work for that type. That method then calls back into progressAfter here to choose the popup.
 * dispPopUp can also be called directly, and the button handlers read the stored _popUpType to
 * decide what closing does, including chaining into another progress run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class MainPopUpController : MonoBehaviour
{
    /// <summary>
    /// Must carry a MainSceneManager; Awake resolves it once, and the fade completion and the Yes
    /// handler call into it.
    /// </summary>
    [SerializeField] GameObject objMainMngr;
    [SerializeField] Image imgProgress;
    [SerializeField] Image imgPopUpFrame;
    [SerializeField] GameObject objPopUpButtonA;
    [SerializeField] GameObject objPopUpButtonB;
    [SerializeField] TextMeshProUGUI txtPopUp;
    /// <summary>
    /// Animation frames in play order; startProgress reads index 0, so at least one sprite is
    /// required.
    /// </summary>
    [SerializeField] Sprite[] sprtProgress;

    MainSceneManager _mainSceneMngr;
    /// <summary>
    /// Colour of imgProgress captured in Awake before any fade, so each startProgress can restore
    /// full opacity after the previous run has faded alpha to 0.
    /// </summary>
    Color _progressColor;
    /// <summary>
    /// Set by startProgress and read back through getProgressType by MainSceneManager.progressAfter
    /// when it decides which data work to run.
    /// </summary>
    PROGRESS_TYPE _progressType;
    /// <summary>
    /// Type of the last popup shown; the tap handlers and playPopUpSE branch on this stored value.
    /// </summary>
    POPUP_TYPE _popUpType;

    public enum PROGRESS_TYPE
    {
        NONE = 0,
        FAILED_ALL_CHECK,
        SENDING_PROBLEM,
        EXCLUDE,
        TO_RESULT,
        PLAY_MOVIE_AD_PLUS_CHECK,
    }

    public enum POPUP_TYPE
    {
        NONE = 0,
        ISSUE_NO_EXIST,
        FAILED_ALL_CHECK,
        SENDING_PROBLEM,
        COMP_EXCLUDE,
        CAN_NOT_CHECK,
        PLUS_CHECK_COUNT,
		/// <summary>
		/// Given the explicit value 9, so the values run 0 to 6 and then jump to 9; anything that
		/// maps these to numbers must use 9 for it.
		/// </summary>
		FAILED_MOVIE_AD = 9,
    }

    private void Awake()
    {
        _mainSceneMngr = objMainMngr.GetComponent<MainSceneManager>();
        _progressColor = imgProgress.color;
    }

    private void Start()
    {
        // Hides the panel when the scene starts; Awake has already cached its references, and
        // startProgress or dispPopUp reactivate it later.
        this.gameObject.SetActive(false);
    }

    private void Update()
    {

    }

    /*
    **Progressを開始する
    **-------------------------
    */
    public void startProgress(PROGRESS_TYPE progressType)
    {
        // Raises the frame rate for the animation; progressAfter sets it back to 30 once the run's
        // follow-up is chosen.
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_60);
        _progressType = progressType;

        // Recentres the panel and hides any popup frame left from an earlier popup, so only the
        // progress image is visible.
        this.gameObject.transform.localPosition = new Vector2(0, 0);
        this.gameObject.SetActive(true);
        imgPopUpFrame.gameObject.SetActive(false);
        imgProgress.color = _progressColor;
        imgProgress.sprite = sprtProgress[0];
        imgProgress.gameObject.SetActive(true);

        // Starts the frame chain and returns at once; the rest of the run happens in DOTween
        // callbacks.
        progress(0);
    }


    /**
	** Progress再帰処理
	* ----------------------
	*/
    void progress(int nextProgress)
    {
        // Each call shows one frame and schedules the next call 0.075 s later; the call whose
        // nextProgress equals the frame count starts the fade instead. With 8 frames, the frames
        // play for 8 × 0.075 = 0.6 s, followed by the 0.1 s fade.
        if (nextProgress < sprtProgress.Length)
        {
            imgProgress.sprite = sprtProgress[nextProgress];

            DOVirtual.DelayedCall(0.075f, () =>
            {
                progress(nextProgress + 1);
            });
        }
        else
        {
            Debug.Log("progress処理終了しました");

            // progress用処理終了　フェードアウト開始
            Color progressAfterColor = new Color(imgProgress.color.r, imgProgress.color.g, imgProgress.color.b, 0);

            //再帰処理の終了
            DOTween.To(
                    () => imgProgress.color,
                    (Color color) => imgProgress.color = color,
                    progressAfterColor,
                    0.1f)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // Runs once alpha reaches 0. MainSceneManager.progressAfter performs the
                    // type-specific work first and then calls progressAfter below, so any popup
                    // appears only after that work is done.
                    _mainSceneMngr.progressAfter();
                });
        }
    }

    // 再帰処理の終了時処理
    public void progressAfter()
    {
        // Hides the now transparent image; the next startProgress reactivates it and restores its
        // colour.
        imgProgress.gameObject.SetActive(false);

        // 再帰処理ごとの分岐
        switch (_progressType)
        {
            // Three types open a popup with a matching message, TO_RESULT and the ad type close
            // the panel, and NONE leaves the panel active with nothing shown.
            case PROGRESS_TYPE.NONE:
                break;
            case PROGRESS_TYPE.FAILED_ALL_CHECK:
                dispPopUp(POPUP_TYPE.FAILED_ALL_CHECK);
                break;
            case PROGRESS_TYPE.SENDING_PROBLEM:
                dispPopUp(POPUP_TYPE.SENDING_PROBLEM);
                break;
            case PROGRESS_TYPE.EXCLUDE:
                dispPopUp(POPUP_TYPE.COMP_EXCLUDE);
                break;
            case PROGRESS_TYPE.TO_RESULT:
                this.gameObject.SetActive(false);
                break;
            case PROGRESS_TYPE.PLAY_MOVIE_AD_PLUS_CHECK:
                this.gameObject.SetActive(false);
                // The panel is closed before the ad is requested.
                SingletonMonoBehaviour<AdMobMovieAdManager>.Instance.playMovieAd(AdMobMovieAdManager.MOVIE_AD_TYPE.CHECK_PLUS);
                break;
        }
        // Restores 30 FPS for every progress type, undoing the 60 set in startProgress.
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_30);
    }

    /*
    **PopUpを表示する
    **-------------------------
    */
    public void dispPopUp(POPUP_TYPE popUpType, int valA = 0, int valB = 0)
    {
        // Stored before anything else, so the delayed sound callback and any later button tap see
        // this popup's type.
        _popUpType = popUpType;

        // Button A is the single OK button and button B the Yes/No pair; NONE matches no case and
        // leaves both buttons as they were.
        switch (_popUpType)
        {
            // OKボタンのみ表示するPopUp
            case POPUP_TYPE.ISSUE_NO_EXIST:
            case POPUP_TYPE.FAILED_ALL_CHECK:
            case POPUP_TYPE.COMP_EXCLUDE:
            case POPUP_TYPE.PLUS_CHECK_COUNT:
			case POPUP_TYPE.FAILED_MOVIE_AD:
                objPopUpButtonA.SetActive(true);
                objPopUpButtonB.SetActive(false);
                break;

            // Yes/Noボタン表示するPopUp
            case POPUP_TYPE.SENDING_PROBLEM:
            case POPUP_TYPE.CAN_NOT_CHECK:
                objPopUpButtonA.SetActive(false);
                objPopUpButtonB.SetActive(true);
                break;
        }

        // valA and valB affect only the PLUS_CHECK_COUNT text.
        txtPopUp.text = getPopUpText(_popUpType, valA, valB);

        // Hides the progress image so that a popup opened directly never shows the image alongside
        // its frame.
        imgProgress.gameObject.SetActive(false);
        this.gameObject.transform.localPosition = new Vector2(0, 0);
        this.gameObject.SetActive(true);
        // The frame appears 0.1 s after the panel activates, and the sound plays at the same
        // moment.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            playPopUpSE(_popUpType);
            imgPopUpFrame.gameObject.SetActive(true);
        });
    }

    /*
    **PopUpに表示するテキストを取得する
    **-------------------------
    */
    string getPopUpText(POPUP_TYPE popUpType, int valA = 0, int valB = 0)
    {
        // NONE, and any value not listed below, returns this empty string.
        string returnString = string.Empty;

        switch (popUpType)
        {
            case POPUP_TYPE.NONE:
                break;
            case POPUP_TYPE.ISSUE_NO_EXIST:
                returnString = "対象となる問題が存在しません";
                break;
            case POPUP_TYPE.FAILED_ALL_CHECK:
                returnString = "不正解だった問題に<br>チェックをつけました";
                break;
            case POPUP_TYPE.SENDING_PROBLEM:
                returnString = "問題の報告をしました。<br><br>この問題が出題されないように<br>除外しますか？";
                break;
            case POPUP_TYPE.COMP_EXCLUDE:
                returnString = "問題を除外しました<br><br>今後この問題は出題されません";
                break;
            case POPUP_TYPE.CAN_NOT_CHECK:
                returnString = "チェックできる数が限界です<br>短い動画を視聴して、チェック<br>できる問題の数を増やしますか？";
                break;
            case POPUP_TYPE.PLUS_CHECK_COUNT:
                // With valA 5 and valB 10, the message ends with a line break followed by "5 →
                // 10"; TextMeshPro renders <br> as a line break.
                returnString = "チェックできる数が増えました<br><br>" + valA.ToString() + " → " +  valB.ToString();
                break;
            case POPUP_TYPE.FAILED_MOVIE_AD:
                returnString = "動画の再生に失敗しました<br><br>通信環境を確認して、<br>少し待ってから再度行ってください";
                break;

        }
        return returnString;
    }

    /*
    **PopUpボタンイベント
    **-------------------------
    */
    public void tapPopUpOK()
    {
        // Closes the panel for the listed types; CAN_NOT_CHECK and NONE leave it open.
        switch (_popUpType)
        {
            // OKボタンのみ表示するPopUp
            case POPUP_TYPE.ISSUE_NO_EXIST:
            case POPUP_TYPE.FAILED_ALL_CHECK:
            case POPUP_TYPE.SENDING_PROBLEM:
            case POPUP_TYPE.COMP_EXCLUDE:
            case POPUP_TYPE.PLUS_CHECK_COUNT:
			case POPUP_TYPE.FAILED_MOVIE_AD:
                this.gameObject.SetActive(false);
                break;
        }
    }

    public void tapPopUpYes()
    {
        // CAN_NOT_CHECK hides the panel and calls MainSceneManager.playMovieAd, which starts a
        // PLAY_MOVIE_AD_PLUS_CHECK run. SENDING_PROBLEM starts an EXCLUDE run, whose completion
        // makes MainSceneManager exclude the issue and then shows COMP_EXCLUDE. Any other type
        // does nothing.
        switch (_popUpType)
        {
            // Yes/Noボタン表示するPopUp
            case POPUP_TYPE.CAN_NOT_CHECK:
                this.gameObject.SetActive(false);
                _mainSceneMngr.playMovieAd();
                break;
            case POPUP_TYPE.SENDING_PROBLEM:
                this.gameObject.SetActive(false);
                // startProgress reactivates the panel immediately after this hide.
                startProgress(PROGRESS_TYPE.EXCLUDE);
                break;
        }
    }

    public void tapPopUpNo()
    {
        // Handled the same way for every type: nothing changes except that the panel closes.
        this.gameObject.SetActive(false);
    }

    /*
    **取得系
    **-------------------------
    */
    public PROGRESS_TYPE getProgressType()
    {
        return _progressType;
    }

    /*
    **SE再生
    **-------------------------
    */
    void playPopUpSE(POPUP_TYPE popUpType)
    {
        // Only COMP_EXCLUDE and PLUS_CHECK_COUNT play a sound. The switch reads the stored
        // _popUpType, which dispPopUp set to the same value it passes in.
        switch (_popUpType)
        {
            // OKボタンのみ表示するPopUp
            case POPUP_TYPE.ISSUE_NO_EXIST:
            case POPUP_TYPE.FAILED_ALL_CHECK:
                break;
            case POPUP_TYPE.COMP_EXCLUDE:
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_comp", 0.0f);
                break;
			case POPUP_TYPE.FAILED_MOVIE_AD:
                break;
            case POPUP_TYPE.PLUS_CHECK_COUNT:
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_comp", 0.0f);
                break;
            // Yes/Noボタン表示するPopUp
            case POPUP_TYPE.SENDING_PROBLEM:
            case POPUP_TYPE.CAN_NOT_CHECK:
                break;
        }
    }

}
