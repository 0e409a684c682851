/*
 * Drives one full-screen overlay on the title scene that shows one of four things at a time: a
 * short frame-by-frame progress animation, a message pop-up with either button A or button B, a
 * review request frame, or an exam type selector. startProgress records a PROGRESS_TYPE and plays
 * the sprite frames through delayed DOTween calls. It fades the last frame out and then hands the
 * stored type to TitleSceneManager.progressAfter. The public progressAfter here acts on that
 * stored type: it either starts an ad and hides the overlay, or resets data and calls dispPopUp.
 * The tap handlers read the stored POPUP_TYPE to decide whether to close the overlay, close
 * settings, or start another progress run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PopUpController : MonoBehaviour
{
    /// <summary>
    /// Kinds of message pop-up; dispPopUp uses the value to pick the visible button, the sound and
    /// the text, and the tap handlers use it to pick their action.
    /// </summary>
    public enum POPUP_TYPE
    {
        NONE,
        ISSUE_NO_EXIST,
        FAILED_MOVIE_AD,
        SETTING_NOT_APPLIED,
        SETTING_COMMIT,
        CHECK_INIT_CHECK,
        CHECK_INIT_ALL_DATA,
        INIT_CHECK_COMP,
        INIT_ALL_DATA_COMP,
        MOSHI_LOCK,
        CHANGE_TO_DARK_MODE,
        MOSHI_UNLOCKED,
        PLEASE_REVIEW,
        OPEN_DARK_MODE,
        OPEN_CATEGORY_BIG_ISSUE,
        LOCK_DARK_MODE,
        LOCK_CATEGORY_BIG_ISSUE
    }

    /// <summary>
    /// Kinds of work that follow the progress animation; the value is stored at startProgress and
    /// read back once the fade-out completes.
    /// </summary>
    public enum PROGRESS_TYPE
    {
        NONE,
        SETTING_COMMIT,
        INIT_CHECK,
        INIT_ALL_DATA,
        INTERSTITIAL_CRISP,
        INTERSTITIAL_AD,
        MOVIE_AD_DARK_MODE,
        MOVIE_AD_MOSHI,
        PLEASE_REVIEW,
        OPEN_DARK_MODE,
        OPEN_CATEGORY_BIG_ISSUE
    }

    [SerializeField] GameObject objTitleMngr;
    [SerializeField] GameObject pnlSetting;
    [SerializeField] Image imgProgress;
    [SerializeField] Image imgPopUpFrame;
    [SerializeField] GameObject objPopUpButtonA;
    [SerializeField] GameObject objPopUpButtonB;
    [SerializeField] Image imgMoshiTypeSelectFrame;
    [SerializeField] Image imgPleaseReviewFrame;
    [SerializeField] TextMeshProUGUI txtPopUp;
    [SerializeField] Sprite[] sprtProgress;

    /// <summary>
    /// References cached in Awake from the serialized objects, so those objects must carry a
    /// TitleSceneManager and a SettingController.
    /// </summary>
    private TitleSceneManager _titleSceneMngr;
    private SettingController _settingCtrl;
    private MIssueAccess _mIssueAccs;
    private DMoshiResultAccess _dMoshiResultAccs;
    /// <summary>
    /// Colour of the progress image as set up in the scene, saved because each run fades its alpha
    /// to zero and the next run must restore it.
    /// </summary>
    private Color _progressColor;
    /// <summary>
    /// Set only by startProgress and read after the animation, so at most one progress run should
    /// be active at a time.
    /// </summary>
    private PROGRESS_TYPE _progressType;
    /// <summary>
    /// Set by dispPopUp and read by the tap handlers to learn which pop-up a button press answers.
    /// </summary>
    private POPUP_TYPE _popUpType;

    private void Awake()
    {
        _titleSceneMngr = objTitleMngr.GetComponent<TitleSceneManager>();
        _settingCtrl = pnlSetting.GetComponent<SettingController>();
        _mIssueAccs = new MIssueAccess();
        _dMoshiResultAccs = new DMoshiResultAccess();
        // Must be read before any progress run changes the alpha, which is why it is captured here
        // in Awake.
        _progressColor = imgProgress.color;
        init();
    }

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called every frame, if the MonoBehaviour is enabled.
    private void Update()
    {
        
    }

    /// <summary>
    /// Starts the overlay hidden and centred, with every frame inside it switched off.
    /// </summary>
    private void init()
    {
        gameObject.transform.localPosition = new Vector2(0f, 0f);
        gameObject.SetActive(false);
        imgPopUpFrame.transform.localPosition = new Vector2(0f, 0f);
        imgMoshiTypeSelectFrame.transform.localPosition = new Vector2(0f, 0f);
        imgPopUpFrame.gameObject.SetActive(false);
        imgMoshiTypeSelectFrame.gameObject.SetActive(false);
        imgPleaseReviewFrame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the overlay with only the progress image visible, restores full colour and the first
    /// frame, then starts the frame chain.
    /// </summary>
    public void startProgress(PROGRESS_TYPE progressType)
    {
        _progressType = progressType;

        gameObject.transform.localPosition = new Vector2(0f, 0f);
        gameObject.SetActive(true);
        imgPopUpFrame.gameObject.SetActive(false);
        imgMoshiTypeSelectFrame.gameObject.SetActive(false);
        imgPleaseReviewFrame.gameObject.SetActive(false);
        imgProgress.color = _progressColor;
        imgProgress.sprite = sprtProgress[0];
        imgProgress.gameObject.SetActive(true);
        progress(0);
    }

    /// <summary>
    /// Shows sprite nextProgress, then schedules itself for the next index 0.075 seconds later
    /// until the array runs out. With 8 sprites this takes about 0.6 seconds, followed by a
    /// 0.1-second linear fade to alpha 0.
    /// </summary>
    private void progress(int nextProgress)
    {
        imgPopUpFrame.gameObject.SetActive(false);
        imgMoshiTypeSelectFrame.gameObject.SetActive(false);

        // The end of the chain is reached when the index equals the array length, so the last
        // sprite stays on screen during the fade.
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

            // 最後のコマを表示してから、フェードアウトする
            Color endColor = new Color(imgProgress.color.r, imgProgress.color.g, imgProgress.color.b, 0f);
            // Animates only the alpha; once the fade finishes, control leaves this class and goes
            // to the scene manager with the stored type.
            DOTween.To(() => imgProgress.color, (color) => imgProgress.color = color, endColor, 0.1f)
                        .SetEase(Ease.Linear)
                        .OnComplete(() =>
                        {
                            _titleSceneMngr.progressAfter(_progressType);
                        });
        }
    }

    /// <summary>
    /// Hides the progress image, then finishes the work named by _progressType.
    /// </summary>
    public void progressAfter()
    {
        imgProgress.gameObject.SetActive(false);
        switch (_progressType)
        {
            case PROGRESS_TYPE.NONE:
                break;
            // Ad types deactivate the overlay before the ad manager takes over, so no frame is
            // left over the ad.
            case PROGRESS_TYPE.INTERSTITIAL_AD:
                gameObject.SetActive(false);
                SingletonMonoBehaviour<AdMobManager>.Instance.dispInterstitial();
                break;
            case PROGRESS_TYPE.INTERSTITIAL_CRISP:
                gameObject.SetActive(false);
                SingletonMonoBehaviour<CommonUtil>.Instance.instantiateCrispAppInterstitial();
                break;
            case PROGRESS_TYPE.MOVIE_AD_DARK_MODE:
                // Both movie ad cases send an analytics event before the ad starts.
                SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.PLAY_AD_MOVIE_CHANGE_DARK_MODE);
                gameObject.SetActive(false);
                SingletonMonoBehaviour<AdMobMovieAdManager>.Instance.playMovieAd(AdMobMovieAdManager.MOVIE_AD_TYPE.CHANGE_DARK_MODE);
                break;
            case PROGRESS_TYPE.MOVIE_AD_MOSHI:
                SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.PLAY_AD_MOVIE_MOSHI_OPEN);
                gameObject.SetActive(false);
                SingletonMonoBehaviour<AdMobMovieAdManager>.Instance.playMovieAd(AdMobMovieAdManager.MOVIE_AD_TYPE.MOSHI_START);
                break;
            case PROGRESS_TYPE.SETTING_COMMIT:
                dispPopUp(POPUP_TYPE.SETTING_COMMIT);
                break;
            case PROGRESS_TYPE.INIT_CHECK:
                _mIssueAccs.updateDataCheckInit();
                dispPopUp(POPUP_TYPE.INIT_CHECK_COMP);
                break;

            // Resets every issue, deletes all stored results and refreshes the title screen's
            // category buttons and results before the completion message appears, so the message
            // shows over updated data.
            case PROGRESS_TYPE.INIT_ALL_DATA:
                _mIssueAccs.updateDataAllInit();
                _dMoshiResultAccs.deleteAll();
                _titleSceneMngr.initCategoryButton();
                _titleSceneMngr.dispMoshiResult();
                dispPopUp(POPUP_TYPE.INIT_ALL_DATA_COMP);
                break;
            case PROGRESS_TYPE.PLEASE_REVIEW:
                dispPopUp(POPUP_TYPE.PLEASE_REVIEW);
                break;
            case PROGRESS_TYPE.OPEN_DARK_MODE:
                dispPopUp(POPUP_TYPE.OPEN_DARK_MODE);
                break;
            case PROGRESS_TYPE.OPEN_CATEGORY_BIG_ISSUE:
                dispPopUp(POPUP_TYPE.OPEN_CATEGORY_BIG_ISSUE);
                break;
        }
    }

    /// <summary>
    /// Shows a message pop-up of the given type; val is used only by the two LOCK_ types, where it
    /// is inserted as the remaining count.
    /// </summary>
    public void dispPopUp(POPUP_TYPE popUpType, int val = 0)
    {
        _popUpType = popUpType;

        // Button A shows for notices, button B for confirmations, and neither for the review
        // request, which has its own frame. NONE falls through and leaves the buttons as they
        // were.
        switch (_popUpType)
        {
            case POPUP_TYPE.ISSUE_NO_EXIST:
            case POPUP_TYPE.FAILED_MOVIE_AD:
            case POPUP_TYPE.SETTING_COMMIT:
            case POPUP_TYPE.INIT_CHECK_COMP:
            case POPUP_TYPE.INIT_ALL_DATA_COMP:
            case POPUP_TYPE.MOSHI_UNLOCKED:
            case POPUP_TYPE.OPEN_DARK_MODE:
            case POPUP_TYPE.OPEN_CATEGORY_BIG_ISSUE:
            case POPUP_TYPE.LOCK_DARK_MODE:
            case POPUP_TYPE.LOCK_CATEGORY_BIG_ISSUE:
                objPopUpButtonA.SetActive(true);
                objPopUpButtonB.SetActive(false);
                break;
            case POPUP_TYPE.SETTING_NOT_APPLIED:
            case POPUP_TYPE.CHECK_INIT_CHECK:
            case POPUP_TYPE.CHECK_INIT_ALL_DATA:
            case POPUP_TYPE.MOSHI_LOCK:
            case POPUP_TYPE.CHANGE_TO_DARK_MODE:
                objPopUpButtonA.SetActive(false);
                objPopUpButtonB.SetActive(true);
                break;
            case POPUP_TYPE.PLEASE_REVIEW:
                objPopUpButtonA.SetActive(false);
                objPopUpButtonB.SetActive(false);
                break;
        }

        // Runs after _popUpType is assigned, because playPopUpSE switches on the field and not on
        // its parameter.
        playPopUpSE(_popUpType);

        // Clears every other overlay element so that only the chosen frame is left visible.
        imgProgress.gameObject.SetActive(false);
        gameObject.transform.localPosition = new Vector2(0f, 0f);
        gameObject.SetActive(true);
        imgMoshiTypeSelectFrame.gameObject.SetActive(false);
        imgPopUpFrame.gameObject.SetActive(false);
        imgPleaseReviewFrame.gameObject.SetActive(false);

        if(popUpType == POPUP_TYPE.PLEASE_REVIEW)
        {
            imgPleaseReviewFrame.gameObject.transform.localPosition = new Vector2(0f, 0f);
            imgPleaseReviewFrame.gameObject.SetActive(true);
        }
        else
        {
            // The text uses TextMeshPro <br> tags for line breaks.
            txtPopUp.text = getPopUpText(_popUpType, val);
            imgPopUpFrame.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps a pop-up type to its message; NONE and any type without a case return an empty string.
    /// </summary>
    private string getPopUpText(POPUP_TYPE popUpType, int val = 0)
    {
        string str = string.Empty;
        switch (popUpType)
        {
            case POPUP_TYPE.NONE:
                break;
            case POPUP_TYPE.ISSUE_NO_EXIST:
                str = "対象となる問題が存在しません";
                break;
            case POPUP_TYPE.FAILED_MOVIE_AD:
                str = "動画の再生に失敗しました<br><br>ネットワークの状態を確認して<br>しばらく待ってから<br>再度ためしてください";
                break;
            case POPUP_TYPE.SETTING_NOT_APPLIED:
                str = "設定が変更されています<br>適用せずに閉じますか？";
                break;
            case POPUP_TYPE.SETTING_COMMIT:
                str = "設定を適用しました";
                break;
            case POPUP_TYPE.CHECK_INIT_CHECK:
                str = "全てのチェックを初期化します<br><br>よろしいですか？";
                break;
            case POPUP_TYPE.CHECK_INIT_ALL_DATA:
                str = "アプリデータを初期化します<br><br>よろしいですか？";
                break;
            case POPUP_TYPE.INIT_CHECK_COMP:
                str = "全てのチェックを初期化しました";
                break;
            case POPUP_TYPE.INIT_ALL_DATA_COMP:
                str = "アプリのデータを初期化しました";
                break;
            case POPUP_TYPE.CHANGE_TO_DARK_MODE:
                str = "短い動画を見て<br>ダークモードに変更しますか？";
                break;
            case POPUP_TYPE.MOSHI_LOCK:
                str = "模試はロックされています<br><br>動画を視聴して模試のロックを<br>解除しますか？";
                break;
            case POPUP_TYPE.MOSHI_UNLOCKED:
                str = "模試のロックが解除されました";
                break;
            case POPUP_TYPE.OPEN_DARK_MODE:
                str = "ダークモードの切り替えが<br>設定できるようになりました<br><br>アプリ設定メニューより<br>切り替えができます";
                break;
            case POPUP_TYPE.OPEN_CATEGORY_BIG_ISSUE:
                str = "カテゴリ内の危険予測が<br>選択できるようになりました";
                break;
            case POPUP_TYPE.LOCK_DARK_MODE:
                // For example, val 3 puts 3 in front of the count suffix on the last line.
                str = "ダークモードの切り替えは、<br>ロックされています<br><br>カテゴリの問題があと<br>" + val + "問 出題されると解放されます";
                break;
            case POPUP_TYPE.LOCK_CATEGORY_BIG_ISSUE:
                str = "危険予測は、<br>ロックされています。<br><br>カテゴリの問題があと<br>" + val + "問 出題されると解放されます";
                break;
        }

        return str;
    }

    /// <summary>
    /// The exam type selector shares this overlay, so opening it hides the progress image, the
    /// message frame and the review frame.
    /// </summary>
    public void dispMoshiTypeSelect()
    {
        gameObject.SetActive(true);
        imgProgress.gameObject.SetActive(false);
        imgPopUpFrame.gameObject.SetActive(false);
        imgPleaseReviewFrame.gameObject.SetActive(false);
        imgMoshiTypeSelectFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// Handler for button A. SETTING_COMMIT also closes the settings screen. Types without a case,
    /// such as the CHECK_ confirmations, leave the overlay open.
    /// </summary>
    public void tapPopUpOK()
    {
        switch (_popUpType)
        {
            case POPUP_TYPE.ISSUE_NO_EXIST:
            case POPUP_TYPE.FAILED_MOVIE_AD:
            case POPUP_TYPE.SETTING_NOT_APPLIED:
            case POPUP_TYPE.INIT_CHECK_COMP:
            case POPUP_TYPE.INIT_ALL_DATA_COMP:
            case POPUP_TYPE.MOSHI_UNLOCKED:
            case POPUP_TYPE.OPEN_DARK_MODE:
            case POPUP_TYPE.OPEN_CATEGORY_BIG_ISSUE:
            case POPUP_TYPE.LOCK_DARK_MODE:
            case POPUP_TYPE.LOCK_CATEGORY_BIG_ISSUE:
                gameObject.SetActive(false);
                break;
            case POPUP_TYPE.SETTING_COMMIT:
                gameObject.SetActive(false);
                _titleSceneMngr.closeSetting();
                break;
        }
    }

    /// <summary>
    /// Confirmation handler for button B. Types with an empty case and types without a case do
    /// nothing.
    /// </summary>
    public void tapPopUpYes()
    {
        switch (_popUpType)
        {
            case POPUP_TYPE.FAILED_MOVIE_AD:
                break;
            case POPUP_TYPE.SETTING_NOT_APPLIED:
                _settingCtrl.close(true);
                gameObject.SetActive(false);
                break;
            case POPUP_TYPE.SETTING_COMMIT:
                break;
            // Keeps the overlay active and replaces the message with a progress run; the reset
            // itself happens only after the animation ends, in progressAfter.
            case POPUP_TYPE.CHECK_INIT_CHECK:
                imgPopUpFrame.gameObject.SetActive(false);
                startProgress(PROGRESS_TYPE.INIT_CHECK);
                break;
            case POPUP_TYPE.CHECK_INIT_ALL_DATA:
                imgPopUpFrame.gameObject.SetActive(false);
                startProgress(PROGRESS_TYPE.INIT_ALL_DATA);
                break;
            case POPUP_TYPE.INIT_CHECK_COMP:
                break;
            case POPUP_TYPE.INIT_ALL_DATA_COMP:
                break;
            case POPUP_TYPE.CHANGE_TO_DARK_MODE:
                // startProgress turns the overlay back on for the animation; progressAfter
                // switches it off again before the movie ad plays.
                gameObject.SetActive(false);
                startProgress(PROGRESS_TYPE.MOVIE_AD_DARK_MODE);
                break;
            case POPUP_TYPE.MOSHI_LOCK:
                gameObject.SetActive(false);
                startProgress(PROGRESS_TYPE.MOVIE_AD_MOSHI);
                break;
        }
    }

    public void tapPopUpNo()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Any tapped value other than 1 opens the exam in HONBAN form; 1 opens it in NORMAL form.
    /// </summary>
    public void tapMoshiType(int moshiTypeNo)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main", 0.0f);

        gameObject.SetActive(false);

        // 選択された(一問一答 or 本番形式)で模試を開く
        _titleSceneMngr.startMoshi(moshiTypeNo == 1 ? GlobalData.ISSUE_FORM.NORMAL : GlobalData.ISSUE_FORM.HONBAN);
    }

    public void tapReview()
    {
        gameObject.SetActive(false);
        _titleSceneMngr.toStoreReview();
    }

    public void tapDontReview()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives other classes the type stored by the latest startProgress, which is still set after
    /// the run ends.
    /// </summary>
    public PROGRESS_TYPE getProgressType()
    {
        return _progressType;
    }

    public void tapCloseMoshiTypeSelect()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the completion sound only for success and unlock notices; every other type stays
    /// silent.
    /// </summary>
    private void playPopUpSE(POPUP_TYPE popUpType)
    {
        switch (_popUpType)
        {
            case POPUP_TYPE.SETTING_COMMIT:
            case POPUP_TYPE.INIT_CHECK_COMP:
            case POPUP_TYPE.INIT_ALL_DATA_COMP:
            case POPUP_TYPE.MOSHI_UNLOCKED:
            case POPUP_TYPE.OPEN_DARK_MODE:
            case POPUP_TYPE.OPEN_CATEGORY_BIG_ISSUE:
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_comp", 0.0f);
                break;
        }
    }
}
