/*
 * Drives the title screen. On start it makes sure the working system settings row exists, shows
 * the Moshi lock and the last three scores, applies light or dark colors, restores the scroll
 * position after a category session and starts a pop-up flow chosen by the event GlobalData brings
 * back. Button handlers write the question mode and selections into GlobalData and load
 * MiddleScene, or show a pop-up when the content is locked or empty. Settings and unlock flags are
 * read and written through data access objects; system row key 1 is the working copy and key 0 its
 * source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using SocialConnector;

public class TitleSceneManager : MonoBehaviour
{
    /// <summary>
    /// 設定画面
    /// </summary>
    [SerializeField]
    GameObject pnlSetting;
    /// <summary>
    /// ポップアップ画面
    /// </summary>
    [SerializeField]
    GameObject pnlPopUp;
    /// <summary>
    /// タイトル画面
    /// </summary>
    [SerializeField]
    GameObject pnlTitle;
    /// <summary>
    /// 背景パネル
    /// </summary>
    [SerializeField]
    GameObject pnlBackGround;

    /// <summary>
    /// Both controllers are taken from the serialized panels in Awake, so those panels must carry
    /// these components.
    /// </summary>
    private SettingController _settingCtrl;
    private PopUpController _popUpCtrl;

    private MSystemAccess _mSystemAccs;
    private MContentAccess _mContentAccs;

    [SerializeField]
    Image imgMoshiLock;
    [SerializeField]
    TextMeshProUGUI txtMoshiResult1;
    [SerializeField]
    TextMeshProUGUI txtMoshiResult2;
    [SerializeField]
    TextMeshProUGUI txtMoshiResult3;

    [SerializeField]
    GameObject scrlContent;

    [SerializeField]
    Button[] btnCategoryIssue;

    /// <summary>
    /// Runs before Start, so the access objects and controllers exist when Start reads settings; it
    /// also sets 60 fps through CommonUtil.
    /// </summary>
    private void Awake()
    {
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_60);

        _settingCtrl = pnlSetting.GetComponent<SettingController>();
        _popUpCtrl = pnlPopUp.GetComponent<PopUpController>();

        _mSystemAccs = new MSystemAccess();
        _mContentAccs = new MContentAccess();
    }

    // Use this for initialization
    void Start()
    {
        // Must run before the screen mode is read, because it creates the key-1 system row by
        // copying key 0 when that row is missing.
        initMSystemData();

        dispMoshiLock();

        dispMoshiResult();

        setBackGroundColor(checkCurrentScreenModeIsDark());

        // カテゴリー問題の場合はスクロールビューの位置をカテゴリー毎に変更する
        if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.CATEGORY)
        {
            scrollSetCategoryPos(SingletonMonoBehaviour<GlobalData>.Instance.selectCategory);
        }

        // NONE falls through to the same in-house interstitial flow as INTERSTITIAL_CRISP; any
        // value not listed starts nothing.
        switch (SingletonMonoBehaviour<GlobalData>.Instance.returnTitleEvent)
        {
            case GlobalData.RETURN_TITLE_EVENT.NONE:
            case GlobalData.RETURN_TITLE_EVENT.INTERSTITIAL_CRISP:
                _popUpCtrl.startProgress(PopUpController.PROGRESS_TYPE.INTERSTITIAL_CRISP);
                break;
            case GlobalData.RETURN_TITLE_EVENT.INTERSTITIAL_AD:
                _popUpCtrl.startProgress(PopUpController.PROGRESS_TYPE.INTERSTITIAL_AD);
                break;
            case GlobalData.RETURN_TITLE_EVENT.PLEASE_REVIEW:
                _popUpCtrl.startProgress(PopUpController.PROGRESS_TYPE.PLEASE_REVIEW);
                break;
            case GlobalData.RETURN_TITLE_EVENT.ANNOUNCE_OPEN_BIG_ISSUE:
                _popUpCtrl.startProgress(PopUpController.PROGRESS_TYPE.OPEN_CATEGORY_BIG_ISSUE);
                break;
            case GlobalData.RETURN_TITLE_EVENT.ANNOUNCE_OPEN_DARK_MODE:
                _popUpCtrl.startProgress(PopUpController.PROGRESS_TYPE.OPEN_DARK_MODE);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    public void sceneChange()
    {
        // The destination is stored in GlobalData before MiddleScene loads; the main scene is not
        // loaded directly.
        SingletonMonoBehaviour<GlobalData>.Instance.nextScene = GlobalData.SCENE.MAIN;
        SceneManager.LoadScene("MiddleScene");
    }

    /// <summary>
    /// 背景色変更
    /// </summary>
    /// <param name="isDarkMode"></param>
    public void setBackGroundColor(bool isDarkMode)
    {
        // colorBkBottom goes to the title panel and color to the background panel; dark mode sets
        // both to opaque black, and light mode sets them to two shades of blue.
        Color color = new Color(0, 0, 0, 0);
        Color colorBkBottom = new Color(0, 0, 0, 0);

        if (isDarkMode)
        {
            color = new Color(0, 0, 0, 1f);
            colorBkBottom = new Color(0, 0, 0, 1f);
        }
        else
        {
            color = new Color(0.125f, 0.231f, 0.718f, 1f);
            colorBkBottom = new Color(0.176f, 0.325f, 1f, 1f);
        }

        pnlBackGround.GetComponent<Image>().color = color;
        pnlTitle.GetComponent<Image>().color = colorBkBottom;
    }

    /// <summary>
    /// 模試のロック画像の表示制御
    /// </summary>
    public void dispMoshiLock()
    {
        // The lock image is shown exactly when the Moshi content flag is closed.
        if (checkOpenMoshi())
        {
            imgMoshiLock.gameObject.SetActive(false);            
        }
        else
        {
            imgMoshiLock.gameObject.SetActive(true);            
        }
    }

    /// <summary>
    /// 設定画面を表示
    /// </summary>
    public void showSetting()
    {
        _settingCtrl.disp();
    }

    /// <summary>
    /// 処理開始
    /// </summary>
    public void startProgress(PopUpController.PROGRESS_TYPE progressType)
    {
        _popUpCtrl.startProgress(progressType);
    }

    /// <summary>
    /// 処理開始
    /// </summary>
    public void progressAfter(PopUpController.PROGRESS_TYPE progressType)
    {
        // 処理の種類で分岐
        switch (progressType)
        {
            // Only SETTING_COMMIT and PLEASE_REVIEW do extra work here; every type, matched or
            // not, still reaches the pop-up controller's progressAfter below.
            case PopUpController.PROGRESS_TYPE.SETTING_COMMIT:
                // Rereads the saved working row after a settings commit; ScreenMode 0 means light
                // and any other value dark. If the row is absent, the colors stay as they are.
                List<MSystemEntity> mSystems_setting = _mSystemAccs.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1);
                if (mSystems_setting.Count > 0)
                {
                    setBackGroundColor(mSystems_setting[0].ScreenMode == 0 ? false : true);
                }                
                break;
            case PopUpController.PROGRESS_TYPE.PLEASE_REVIEW:
                // Sets ReviewFlg of row 1 to 1; toStoreReview sets it to 2.
                _mSystemAccs.updateData("ReviewFlg", 1, 1);
                break;
        }

        // この下のメソッド必ず呼ばないとバグる
        _popUpCtrl.progressAfter();
    }

    /// <summary>
    /// 設定画面を閉じる
    /// </summary>
    public void closeSetting()
    {
        pnlSetting.gameObject.SetActive(false);
    }

    /// <summary>
    /// ダークモードが開放されているか確認
    /// falseの場合、ダークモードチェックボックスを隠す
    /// </summary>
    /// <returns></returns>
    public bool checkOpenDarkModeSetting()
    {
        bool isOpen = false;

        // Counts as open only when a row exists and its IsOpen is non-zero; a missing row counts
        // as closed.
        List<MContentEntity> mContents = _mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING);
        if (mContents.Count > 0 && mContents[0].IsOpen != 0)
        {
            isOpen = true;
        }

        return isOpen;
    }

    private bool checkCurrentScreenModeIsDark()
    {
        bool isDark = false;

        // Uses a new access object rather than the field and treats a missing row as dark: only a
        // found row with ScreenMode 0 gives false.
        MSystemAccess mSystemAccess = new MSystemAccess();
        List<MSystemEntity> mSystems = mSystemAccess.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1);
        if(mSystems.Count > 0 && mSystems[0].ScreenMode == 0)
        {
            isDark = false;
        }
        else
        {
            isDark = true;
        }
        
        return isDark;
    }

    /// <summary>
    /// 模試が開放されているか確認
    /// falseの場合、ロックアイコン表示
    /// </summary>
    /// <returns></returns>
    public bool checkOpenMoshi()
    {
        bool isOpen = false;

        List<MContentEntity> mContents = _mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.MOSHI_STUDY);
        if (mContents.Count > 0 && mContents[0].IsOpen != 0)
        {
            isOpen = true;
        }

        return isOpen;
    }

    public void updateDarkMode(bool isDarkMode)
    {
        MSystemAccess mSystemAccess = new MSystemAccess();
        // Writes 1 for dark and 0 for light into ScreenMode of row 1, the same encoding
        // checkCurrentScreenModeIsDark reads.
        mSystemAccess.updateData("ScreenMode", 1, isDarkMode ? 1 : 0);
    }

    public void updateIsOpenMoshi(bool isOpen)
    {
        _mContentAccs.updateData("IsOpen", MContentAccess.CONTENT_TYPE.MOSHI_STUDY, isOpen ? 1 : 0);
    }

    public void dispMoshiResult()
    {
        // The placeholders are set first, so slots with no matching result keep the -- text,
        // including when the list is empty.
        txtMoshiResult1.text = "１回前：--";
        txtMoshiResult2.text = "２回前：--";
        txtMoshiResult3.text = "３回前：--";

        DMoshiResultAccess dMoshiResultAccs = new DMoshiResultAccess();
        List<DMoshiResultEntity> dMoshiResults = dMoshiResultAccs.selectData(DMoshiResultAccess.SELECT_PATERN.D_MOSHI_RESULT_SELECT_ALL, 0);

        if(dMoshiResults.Count <= 0)
        {
            return;
        }

        // The last entry is shown as the most recent. Example: with two results, slot 1 shows
        // index 1, slot 2 shows index 0 and slot 3 keeps its placeholder; with five results, the
        // slots show indexes 4, 3 and 2.
        for (int i = 0; i < 3; i++)
        {
            int targetNum = -1;

            switch (i)
            {
                case 0:
                    targetNum = dMoshiResults.Count - 1;
                    txtMoshiResult1.text = "１回前：" + dMoshiResults[targetNum].Score + "点";
                    break;
                case 1:
                    if (dMoshiResults.Count >= 3)
                    {
                        targetNum = dMoshiResults.Count - 2;
                    }
                    else
                    {
                        if (dMoshiResults.Count >= 2)
                        {
                            targetNum = dMoshiResults.Count - 2;
                        }
                    }

                    // targetNum stays -1 when there are fewer than two results, which skips the
                    // update.
                    if (targetNum >= 0)
                    {
                        txtMoshiResult2.text = "２回前：" + dMoshiResults[targetNum].Score + "点";
                    }
                    break;
                case 2:
                    if (dMoshiResults.Count >= 3)
                    {
                        targetNum = dMoshiResults.Count - 3;
                    }
                    else
                    {
                        if (dMoshiResults.Count >= 3)
                        {
                            targetNum = dMoshiResults.Count - 3;
                        }
                    }

                    // This holds a valid index only when at least three results exist.
                    if (targetNum >= 0)
                    {
                        txtMoshiResult3.text = "３回前：" + dMoshiResults[targetNum].Score + "点";
                    }
                    break;
            }
        }                
    }

    public void startRandomIssue()
    {
        // Every start path writes all four GlobalData fields, so nothing from an earlier selection
        // is left in them.
        SingletonMonoBehaviour<GlobalData>.Instance.mondaiType = GlobalData.MONDAI_TYPE.RANDOM;
        SingletonMonoBehaviour<GlobalData>.Instance.selectCategory = 0;
        SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo = 0;
        SingletonMonoBehaviour<GlobalData>.Instance.issueForm = GlobalData.ISSUE_FORM.NORMAL;

        sceneChange();
    }

    public void startCategoryIssue(int categoryNo)
    {
        // 特別編の確認
        if (categoryNo == 99)
        {
            // Category 99 is gated by the CATEGORY_BIG_ISSUE content flag. While a row with IsOpen
            // 0 exists, the lock pop-up gets the answers still needed out of 60 (45 answered gives
            // 15) and the scene does not change. A missing row does not block.
            MContentAccess mContentAccs = new MContentAccess();
            List<MContentEntity> mContents = mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.CATEGORY_BIG_ISSUE);
            if (mContents.Count > 0 && mContents[0].IsOpen == 0)
            {
                MIssueAccess mIssueAccs = new MIssueAccess();
                int remainAnsweredCount = 60 - mIssueAccs.getCategoryIssueAnsweredCount();
                _popUpCtrl.dispPopUp(PopUpController.POPUP_TYPE.LOCK_CATEGORY_BIG_ISSUE, remainAnsweredCount);
                return;
            }
        }

        // 問題数を取得して問題があるかチェック
        if (SingletonMonoBehaviour<CheckUtil>.Instance.checkExistCategoryIssue(categoryNo))
        {
            // Reached only when CheckUtil found at least one question for this category; otherwise
            // the no-question pop-up is shown.
            SingletonMonoBehaviour<GlobalData>.Instance.mondaiType = GlobalData.MONDAI_TYPE.CATEGORY;
            SingletonMonoBehaviour<GlobalData>.Instance.selectCategory = categoryNo;
            SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo = 0;
            SingletonMonoBehaviour<GlobalData>.Instance.issueForm = GlobalData.ISSUE_FORM.NORMAL;

            sceneChange();
        }
        else
        {
            _popUpCtrl.dispPopUp(PopUpController.POPUP_TYPE.ISSUE_NO_EXIST, 0);
        }
    }

    public void startCheckedIssue()
    {
        // 問題数を取得して問題があるかチェック
        if (SingletonMonoBehaviour<CheckUtil>.Instance.checkExistCheckedIssue())
        {
            // The checked set follows the same pattern: an empty set shows the no-question pop-up
            // and stays on the title screen.
            SingletonMonoBehaviour<GlobalData>.Instance.mondaiType = GlobalData.MONDAI_TYPE.CHECKED;
            SingletonMonoBehaviour<GlobalData>.Instance.selectCategory = 0;
            SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo = 0;
            SingletonMonoBehaviour<GlobalData>.Instance.issueForm = GlobalData.ISSUE_FORM.NORMAL;
            sceneChange();
        }
        else
        {
            _popUpCtrl.dispPopUp(PopUpController.POPUP_TYPE.ISSUE_NO_EXIST, 0);
        }
    }

    public void tapMoshiTran()
    {
        // An open Moshi goes to the form selection pop-up; a locked one shows the lock pop-up.
        if (checkOpenMoshi())
        {
            _popUpCtrl.dispMoshiTypeSelect();
        }
        else
        {
            _popUpCtrl.dispPopUp(PopUpController.POPUP_TYPE.MOSHI_LOCK, 0);
        }
    }

    public void startMoshi(GlobalData.ISSUE_FORM issueForm)
    {
        SingletonMonoBehaviour<GlobalData>.Instance.mondaiType = GlobalData.MONDAI_TYPE.MOSHI;
        SingletonMonoBehaviour<GlobalData>.Instance.selectCategory = 0;

        // The Moshi number comes from the result data access object, not from the caller.
        SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo = getTargetMoshiNo();
        SingletonMonoBehaviour<GlobalData>.Instance.issueForm = issueForm;
        
        // The open flag is cleared on each start, so the Moshi stays locked until playAdMovieAfter
        // reopens it after a MOSHI_START ad.
        updateIsOpenMoshi(false);
        sceneChange();
    }

    private int getTargetMoshiNo()
    {
        int moshiNo = 0;        

        // 解く対象の模試を判別
        DMoshiResultAccess dMoshiResultAccs = new DMoshiResultAccess();
        moshiNo = dMoshiResultAccs.getTargetMoshiNo();

        return moshiNo;
    }

    public void scrollToTop()
    {
        // Only y changes; x is kept, so the horizontal position is untouched.
        scrlContent.transform.localPosition = new Vector2(scrlContent.transform.localPosition.x, 0);
    }

    public void scrollToBottom()
    {
        scrlContent.transform.localPosition = new Vector2(scrlContent.transform.localPosition.x, 1684);
    }

    public void scrollSetCategoryPos(int category)
    {
        float firstYPos = 120;

        // Each category step moves the content 120 units: category 1 gives 0 and category 3 gives
        // 240, while category 0 would give -120.
        scrlContent.transform.localPosition = new Vector2(scrlContent.transform.localPosition.x, firstYPos * (category - 1));
    }

    public void initCategoryButton()
    {
        for(int i = 0; i < btnCategoryIssue.Length; i++)
        {
            // Every button must carry a CategoryButtonManager, or GetComponent returns null and
            // the init call throws.
            btnCategoryIssue[i].gameObject.GetComponent<CategoryButtonManager>().init();
        }
    }

    public void initMSystemData(bool isInitUpdate = false)
    {
        // Key 0 is the source row and key 1 the working row; the source row must exist, since
        // mSystemSource[0] is read without a count check.
        List<MSystemEntity> mSystemSource = _mSystemAccs.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 0);
        List<MSystemEntity> mSystemWorking = _mSystemAccs.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1);
        if (mSystemWorking.Count > 0)
        {
            // An existing working row is overwritten from the source only when isInitUpdate is
            // true; Start calls this with the default false.
            if (isInitUpdate)
            {
                _mSystemAccs.updateDataAll(1, mSystemSource[0]);
            }
        }
        else
        {
            // With no working row, the source entity's Idx is set to 1 and the entity is inserted,
            // creating row 1 from the source values.
            mSystemSource[0].Idx = 1;
            _mSystemAccs.insertData(mSystemSource[0]);
        }
    }

    public void toStoreReview()
    {
        // Sets the review state to 2 and opens the SEIGO_BUTTON_DESIGN content before leaving for
        // the store.
        _mSystemAccs.updateData("ReviewFlg", 1, 2);
        _mContentAccs.updateData("IsOpen", MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN, 1);

        SingletonMonoBehaviour<CommonUtil>.Instance.toThisAppStore();
    }

    public void playAdMovieAfter()
    {
        // Chooses the follow-up by the type the ad manager reports; other types do nothing here.
        switch (SingletonMonoBehaviour<AdMobMovieAdManager>.Instance.getMovieAdType())
        {
            case AdMobMovieAdManager.MOVIE_AD_TYPE.CHANGE_DARK_MODE:
                // Saves dark mode, closes the settings panel and applies the dark colors at once,
                // without reloading the scene.
                updateDarkMode(true);
                pnlSetting.gameObject.SetActive(false);
                setBackGroundColor(true);                
                break;
            case AdMobMovieAdManager.MOVIE_AD_TYPE.MOSHI_START:
                updateIsOpenMoshi(true);
                dispMoshiLock();
                _popUpCtrl.dispPopUp(PopUpController.POPUP_TYPE.MOSHI_UNLOCKED, 0);
                break;
        }
    }

    public void playAdMovieFailedAfter()
    {
        // Shown for any failed movie ad, whatever type was requested.
        _popUpCtrl.dispPopUp(PopUpController.POPUP_TYPE.FAILED_MOVIE_AD, 0);
    }

    public void debug(int num)
    {
        // Test entry points: 1 starts the Moshi movie ad flow, 2 shows an interstitial, 3 opens
        // the big issue, dark mode and Moshi flags, and 4 and 5 start image question modes with no
        // category or Moshi number.
        switch (num)
        {
            case 1:
                _popUpCtrl.startProgress(PopUpController.PROGRESS_TYPE.MOVIE_AD_MOSHI);
                break;
            case 2:
                SingletonMonoBehaviour<AdMobManager>.Instance.dispInterstitial();
                break;
            case 3:
                MContentAccess mContentAccs = new MContentAccess();
                mContentAccs.updateData("IsOpen", MContentAccess.CONTENT_TYPE.CATEGORY_BIG_ISSUE, 1);
                mContentAccs.updateData("IsOpen", MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING, 1);
                mContentAccs.updateData("IsOpen", MContentAccess.CONTENT_TYPE.MOSHI_STUDY, 1);
                break;
            case 4:
                SingletonMonoBehaviour<GlobalData>.Instance.mondaiType = GlobalData.MONDAI_TYPE.CATEGORY_IMAGE;
                SingletonMonoBehaviour<GlobalData>.Instance.selectCategory = 0;
                SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo = 0;
                SingletonMonoBehaviour<GlobalData>.Instance.issueForm = GlobalData.ISSUE_FORM.NORMAL;

                sceneChange();
                break;
            case 5:
                SingletonMonoBehaviour<GlobalData>.Instance.mondaiType = GlobalData.MONDAI_TYPE.MOSHI_IMAGE;
                SingletonMonoBehaviour<GlobalData>.Instance.selectCategory = 0;
                SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo = 0;
                SingletonMonoBehaviour<GlobalData>.Instance.issueForm = GlobalData.ISSUE_FORM.NORMAL;

                sceneChange();
                break;
        }
    }
}
