/*
 * Runs one quiz session in the main scene. It loads a question set chosen through GlobalData,
 * grades true/false answers, moves through the list and the sub-questions of category 99 issues,
 * and hands checks, reports, results and reward ads to DataController, the display controllers and
 * MainPopUpController. Long actions go through MainPopUpController.startProgress. When that
 * animation ends, progressAfter here does the work for that progress type and then calls the popup
 * controller's progressAfter to show the follow-up. The position is shared through LocalData's
 * currentIssueIdx, currentIssueSubIdx and currentIssuedBigIssueCount, which answerSeiGo, next and
 * issueFadeOutAfter all read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MainSceneManager : MonoBehaviour
{
    [SerializeField] GameObject canvas;
    [SerializeField] GameObject pnlResult;
    [SerializeField] GameObject pnlMainPopUp;
    [SerializeField] Button btnCehck;
    /// <summary>
    /// Resolved in Awake from this GameObject and from the serialized objects; LocalData holds the
    /// list and counters that make up the session state.
    /// </summary>
    LocalData _localData;
    DataController _dataCtrl;
    MainDispController _mainDispCtrl;
    ResultController _resultCtrl;
    MainPopUpController _mainPopUpCtrl;

    // 新クリスプバナー広告表示判定
    public GlobalData.CRISP_BIG_BANNER crispBigBanner;
    public bool baseIssueDispNow; // 基本問題表示判定
    public bool correctDispNow; // 正解表示かどうか

    // 回答許可フラグ
    public bool tapEnable;

    private void Awake()
    {
        // ゲームFPS変更
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_30);

        _localData = this.gameObject.GetComponent<LocalData>();
        _dataCtrl = this.gameObject.GetComponent<DataController>();
        _mainDispCtrl = canvas.GetComponent<MainDispController>();
        _resultCtrl = pnlResult.GetComponent<ResultController>();
        _mainPopUpCtrl = pnlMainPopUp.gameObject.GetComponent<MainPopUpController>();
    }

    private void Start()
    {
        // 問題形式によって問題データを取得する
        if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.CATEGORY)
        {
            // Category 99 passes 3 as the second argument and every other category passes 10;
            // retry repeats this rule, and MOSHI passes 100.
            if (SingletonMonoBehaviour<GlobalData>.Instance.selectCategory == 99)
            {
                _dataCtrl.setIssueDataByCategory(SingletonMonoBehaviour<GlobalData>.Instance.selectCategory, 3);
            }
            else
            {
                _dataCtrl.setIssueDataByCategory(SingletonMonoBehaviour<GlobalData>.Instance.selectCategory, 10);
            }

        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.MOSHI)
        {
            _dataCtrl.setIssueDataByMoshi(SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo, 100);
        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.RANDOM)
        {
            _dataCtrl.setIssueDataByRandom();
        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.CHECKED)
        {
            _dataCtrl.setIssueDataByChecked();
        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.CATEGORY_IMAGE)
        {
            _dataCtrl.setIssueDataByCategoryImage();
        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.MOSHI_IMAGE)
        {
            _dataCtrl.setIssueDataByMoshiImage();
        }

        // Requires the loaded list to have an entry at currentIssueIdx. IsCheck 0 is drawn as
        // unchecked and any other value as checked.
        _mainDispCtrl.dispCheck((_localData.lstMIssue[_localData.currentIssueIdx].IsCheck == 0) ? false : true);
        _mainDispCtrl.dispIssueNum(true);
        _mainDispCtrl.startCountDown();
    }

    private void Update()
    {

    }

    /*
    **シーン遷移を行う
    **-------------------------
    */
    public void sceneChange()
    {
        // 戻り先に対する処理
        SingletonMonoBehaviour<GlobalData>.Instance.returnTitleEvent = _dataCtrl.getReturnTitleEvent();
        // Only the two announcement events change stored content access; every other event goes
        // straight on to the transition.
        switch (SingletonMonoBehaviour<GlobalData>.Instance.returnTitleEvent)
        {
            case GlobalData.RETURN_TITLE_EVENT.ANNOUNCE_OPEN_BIG_ISSUE:
                _dataCtrl.updateContentOpen(MContentAccess.CONTENT_TYPE.CATEGORY_BIG_ISSUE, true);
                break;

            case GlobalData.RETURN_TITLE_EVENT.ANNOUNCE_OPEN_DARK_MODE:
                _dataCtrl.updateContentOpen(MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING, true);
                break;
        }

        // nextScene is recorded in GlobalData before MiddleScene is loaded.
        SingletonMonoBehaviour<GlobalData>.Instance.nextScene = GlobalData.SCENE.TITLE;
        SceneManager.LoadScene("MiddleScene");
    }

    /**
    ** 正誤・誤りボタン処理
    * ----------------------
    */
    public void answerSeiGo(bool isSei)
    {
        // 回答不許可に
        tapEnable = false;

        //表示しているのは通常問題かどうか判定
        bool correct = _dataCtrl.checkCorrectSeiGo(isSei, (_localData.lstMIssue[_localData.currentIssueIdx].IssueCategory == 99));
        // tapEnable was cleared above, so MainTapManager drops further answer taps, and nothing in
        // this method sets it back. Grading is told whether the current issue is category 99, and
        // the update time is stamped for every answer.
        _dataCtrl.setLastUpdateTime();

        // The NORMAL form gives immediate sound, result and commentary; any other form starts a
        // fade-out instead of showing feedback.
        if (SingletonMonoBehaviour<GlobalData>.Instance.issueForm == GlobalData.ISSUE_FORM.NORMAL)
        {
            // 正誤判定処理
            if (correct)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_correct", 0.0f);
            }
            else
            {
                // Vibrates only when the setting equals 1 and the device reports vibration
                // support; the incorrect sound plays either way.
                if (_localData.mSystemEntity.VibeSetting == 1)
                {
                    if (SystemInfo.supportsVibration)
                    {
                        Handheld.Vibrate(); // Vibrate
                    }
                }
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_incorrect", 0.0f);
            }

            // 結果表示
            _mainDispCtrl.dispAnswerResult(correct);

            //解説表示
            _mainDispCtrl.dispCommentary(true);
        }
        else
        {
            // 画像形式への回答
            if (_localData.lstMIssue[_localData.currentIssueIdx].IssueCategory != 99)
            {
                //　通常問題の回答
                _mainDispCtrl.fadeOutIssue();
            }
            else
            {
                // Chooses the fade by whether the answered sub-question is the last one. With 4
                // sub-questions, indexes 0 to 2 pass index < 3 and use fadeOutBigIssue, while
                // index 3 uses fadeOutBigIssueAll.
                if (_localData.currentIssueSubIdx < _localData.lstMIssueSub[_localData.currentIssuedBigIssueCount].Count - 1)
                {
                    //　大語 問題の回答
                    _mainDispCtrl.fadeOutBigIssue();
                }
                else
                {
                    //　大語 問題の回答（全問終了）
                    _mainDispCtrl.fadeOutBigIssueAll();
                }
            }

        }

        // 結果を問題への格納
        if (_localData.lstMIssue[_localData.currentIssueIdx].IssueCategory != 99)
        {
            //　現在表示している問題が大語問題じゃない場合
            _localData.answerCount++;
            // A non-99 issue counts one answer and stores one result per question.
            _dataCtrl.setResultAnswerToIssue(correct);
            if (correct) _localData.currentCorrectCount++;
        }
        else
        {
            //　現在表示している問題が大語問題の場合
            _dataCtrl.setResultAnswerToIssueSub(correct);

            // A category 99 issue counts as a single answer only once its last sub-question is
            // answered, and as correct only if every sub-question was correct. With 3
            // sub-questions and one wrong, answerCount rises by 1, false is stored, and
            // currentCorrectCount stays unchanged.
            if (_dataCtrl.checkCurrentIssueIsLastIssueSub(_localData.currentIssueSubIdx, _localData.lstMIssueSub[_localData.currentIssuedBigIssueCount].Count))
            {
                //大語問題を解き終わっているか確認
                _localData.answerCount++;
                if (_dataCtrl.checkIssueSubIsAllCorrect(_localData.lstMIssueSub[_localData.currentIssuedBigIssueCount]))
                {
                    _dataCtrl.setResultAnswerToIssue(true);
                    _localData.currentCorrectCount++;
                }
                else
                {
                    _dataCtrl.setResultAnswerToIssue(false);
                }
            }
        }

        // debugDisp has an empty body, so this call changes nothing.
        debugDisp(0);
    }

    /**
    ** 次へボタン処理
    * ----------------------
    */
    public void next()
    {
        // Set when no question follows; toResult then runs instead of the redraw.
        bool isFinal = false;

        // 通常問題の場合
        if (_localData.lstMIssue[_localData.currentIssueIdx].IssueCategory != 99)
        {
            // With 10 issues at index 9, 10 < 10 fails, so isFinal is set and the index stays at
            // 9.
            if (_localData.currentIssueIdx + 1 < _localData.lstMIssue.Count)
            {
                //　次の問題がある場合
                _localData.currentIssueIdx++;
                _localData.currentIssueSubIdx = 0;
            }
            else
            {
                isFinal = true;
            }
        }
        else
        {
            //　大語問題の場合
            if (_localData.currentIssueSubIdx + 1 < _localData.lstMIssueSub[_localData.currentIssuedBigIssueCount].Count)
            {
                //　次の大語問題がある場合
                _localData.currentIssueSubIdx++;
            }
            else
            {
                //　次の大語問題がない場合
                //  大語親問題をプラスする
                _localData.currentIssuedBigIssueCount++;

                // currentIssuedBigIssueCount has already moved on, even when this is the last
                // issue; it indexes lstMIssueSub, so the next category 99 issue reads the next
                // sub-question list.
                if (_localData.currentIssueIdx + 1 < _localData.lstMIssue.Count)
                {
                    _localData.currentIssueIdx++;
                    _localData.currentIssueSubIdx = 0;
                }
                else
                {
                    isFinal = true;
                }

            }
        }

        // 次の問題がない場合
        if (isFinal)
        {
            // 結果画面表示
            toResult();
        }
        else
        {
            // 番号・問題表示を更新
            _mainDispCtrl.dispIssueNum(false);
            // Redraws the number, check mark and question for the new position, then hides the
            // commentary and the next button.
            _mainDispCtrl.dispCheck((_localData.lstMIssue[_localData.currentIssueIdx].IsCheck == 0) ? false : true);
            _mainDispCtrl.dispIssue();

            //解説非表示
            _mainDispCtrl.dispCommentary(false);

            //次へボタンを下げる
            _mainDispCtrl.dispNextButton(false, false);
        }
    }

    /**
    ** 挑戦ボタン処理
    * ----------------------
    */
    public void retry()
    {
        // 問題形式によって問題データを取得する
        if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.RANDOM)
        {
            _dataCtrl.setIssueDataByRandom();
        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.CHECKED)
        {
            // With no checked issue left, this shows ISSUE_NO_EXIST and returns before any display
            // reset, so the result screen stays up.
            if (SingletonMonoBehaviour<CheckUtil>.Instance.checkExistCheckedIssue())
            {
                _dataCtrl.setIssueDataByChecked();
            }
            else
            {
                _mainPopUpCtrl.dispPopUp(MainPopUpController.POPUP_TYPE.ISSUE_NO_EXIST);
                return;
            }
        }
        else if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.CATEGORY)
        {
            // Loads as Start does: 3 for category 99, 10 for the others.
            _dataCtrl.setIssueDataByCategory(SingletonMonoBehaviour<GlobalData>.Instance.selectCategory, (SingletonMonoBehaviour<GlobalData>.Instance.selectCategory == 99) ? 3 : 10);
        }

        // MOSHI and the image types get no reload call here and go straight to this reset.
        _mainDispCtrl.init();
        _resultCtrl.hiddenResult();
        _mainDispCtrl.dispIssueNum(true);
        _mainDispCtrl.dispCheck((_localData.lstMIssue[_localData.currentIssueIdx].IsCheck == 0) ? false : true);
        _mainDispCtrl.dispCommentary(false);
        _mainDispCtrl.dispNextButton(false, false);
        _mainDispCtrl.startCountDown();
    }

    /**
    ** 結果へ行くときの処理
    * ----------------------
    */
    public void toResult()
    {
        // Results are not shown directly: the TO_RESULT run ends in progressAfter, which calls
        // showResult.
        _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.TO_RESULT);
    }

    /**
    ** 結果へ移動後実行処理
    * ----------------------
    */
    public void showResult()
    {
        // 結果表示
        _resultCtrl.dispResult();

        // 結果スライド実行
        _dataCtrl.slideSetLastTimeResult();

        //ローカルDBの結果更新(成績＋回答時間)
        _dataCtrl.updateResultData();
    }

    /**
    ** チェック処理
    * ----------------------
    */
    public void changeCheck()
    {
        // チェックできる数を超えていない場合、またはチェック済みを外す場合
        if (_dataCtrl.currentCheckCount() < _localData.mSystemEntity.CurrentCheckLimit || _localData.lstMIssue[_localData.currentIssueIdx].IsCheck != 0)
        {
            // Allowed while the checked count is below CurrentCheckLimit, and always when
            // unchecking. With a limit of 5 and 5 checked, checking a new issue opens
            // CAN_NOT_CHECK, while unchecking a checked one still runs.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_check", 0.0f);

            // Toggles the check: 0 becomes checked and any other value becomes unchecked.
            // dispCheck then reads IsCheck after the update to draw the new state.
            _dataCtrl.updateIsCheck((_localData.lstMIssue[_localData.currentIssueIdx].IsCheck == 0) ? true : false);
            _mainDispCtrl.dispCheck((_localData.lstMIssue[_localData.currentIssueIdx].IsCheck == 0) ? false : true);

            // ゲージ表示更新
            _mainDispCtrl.dispCheckGage(_localData.mSystemEntity.CurrentCheckLimit, _localData.currentIssueCheckCount);
        }
        else
        {
            // チェック数超え　動画視聴によりチェック数を増やすことを促すメッセージ
            _mainPopUpCtrl.dispPopUp(MainPopUpController.POPUP_TYPE.CAN_NOT_CHECK);
        }
    }

    /**
    ** 問題送信処理
    * ----------------------
    */
    public void sendingProblem()
    {
        // The report itself is sent only when this run finishes, in progressAfter; the popup that
        // follows offers exclusion.
        _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.SENDING_PROBLEM);
    }

    /**
    ** 不正解を結果画面上でチェックする処理
    * ----------------------
    */
    public void incorrectAnswerAllCheck()
    {
        // The checks are applied in progressAfter once the animation ends, and the result screen's
        // check button is hidden at that point.
        _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.FAILED_ALL_CHECK);
    }


    /**
    ** Progress終了時処理（PopUp表示 or 遷移）
    * ----------------------
    */
    public void progressAfter()
    {

        // Performs the work tied to the finished run. NONE and the ad type match no branch here,
        // and every path ends in _mainPopUpCtrl.progressAfter, which shows the popup or closes the
        // panel.
        if (_mainPopUpCtrl.getProgressType() == MainPopUpController.PROGRESS_TYPE.FAILED_ALL_CHECK)
        {
            // 不正解問題にチェックをつける
            _dataCtrl.incorrectAnswerAllCheck();
            _resultCtrl.hiddenResultCheckButton();
        }
        else if (_mainPopUpCtrl.getProgressType() == MainPopUpController.PROGRESS_TYPE.SENDING_PROBLEM)
        {
            // Unityデータストアへ問題データを送信する
            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendIssueProblem(
                _localData.lstMIssue[_localData.currentIssueIdx].IssueClass,
                _localData.lstMIssue[_localData.currentIssueIdx].MoshiNo,
                _localData.lstMIssue[_localData.currentIssueIdx].IssueCategory,
                _localData.lstMIssue[_localData.currentIssueIdx].CategoryInternalNo,
                _localData.lstMIssue[_localData.currentIssueIdx].IssueType,
                _localData.lstMIssue[_localData.currentIssueIdx].IssueNo);
        }
        else if (_mainPopUpCtrl.getProgressType() == MainPopUpController.PROGRESS_TYPE.EXCLUDE)
        {
            // 問題を除外する
            _dataCtrl.updateExclusion(1);
        }
        else if (_mainPopUpCtrl.getProgressType() == MainPopUpController.PROGRESS_TYPE.TO_RESULT)
        {
            // 模試の場合
            if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.MOSHI)
            {
                // スコアを設定し結果を格納
                _localData.score = _dataCtrl.calcScore();
                // The score is stored in LocalData first. currentIssueIdx + 1 is passed as the
                // number of issues reached: after a 100-issue list the index is 99, giving 100.
                _dataCtrl.insertMoshiResult(SingletonMonoBehaviour<GlobalData>.Instance.selectMoshiNo, _localData.currentCorrectCount, _localData.currentIssueIdx + 1);
            }

            // The result screen is drawn before the popup controller closes the panel and restores
            // 30 FPS.
            showResult();
        }

        _mainPopUpCtrl.progressAfter();
    }

    /*
    **　問題フェードアウト後の処理
    **
    **-------------------------
    */
    public void issueFadeOutAfter()
    {

        // 通常問題の場合
        if (_localData.lstMIssue[_localData.currentIssueIdx].IssueCategory != 99)
        {
            // Mirrors the checks in next. When a question follows, next does the advancing;
            // otherwise the TO_RESULT run is started directly.
            if (_localData.currentIssueIdx + 1 < _localData.lstMIssue.Count)
            {
                //　次の問題がある場合
                next();
            }
            else
            {
                // 結果画面表示
                _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.TO_RESULT);
            }
        }
        else
        {
            // If sub-questions remain or another issue follows, next decides which index moves.
            if (_localData.currentIssueSubIdx + 1 < _localData.lstMIssueSub[_localData.currentIssuedBigIssueCount].Count)
            {
                // 次の問題がある場合
                next();
            }
            else if (_localData.currentIssueIdx + 1 < _localData.lstMIssue.Count)
            {
                // 大語を解き終わって　次の問題がある場合
                next();
            }
            else
            {
                // 結果画面表示
                _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.TO_RESULT);
            }
        }

    }

    /*
    **movie再生
    **-------------------------
    */
    public void playMovieAd()
    {
        // The ad itself is requested by MainPopUpController.progressAfter after this run ends.
        _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.PLAY_MOVIE_AD_PLUS_CHECK);
    }

    // movieの再生が完了したときの処理
    public void playAdMovieAfter()
    {
        // Only CHECK_PLUS is handled; any other ad type does nothing here.
        AdMobMovieAdManager.MOVIE_AD_TYPE adMobMovieAdType = SingletonMonoBehaviour<AdMobMovieAdManager>.Instance.getMovieAdType();

        switch (adMobMovieAdType)
        {
            case AdMobMovieAdManager.MOVIE_AD_TYPE.CHECK_PLUS:
                {
                    // チェック数を増やす
                    int currentCheckLimitVal = _localData.mSystemEntity.CurrentCheckLimit;
                    // The limit from before the update is kept for the popup: with 5 before and 8
                    // returned, the popup shows "5 → 8".
                    int afterCheckLimitVal = _dataCtrl.updateCheckLimitCount(currentCheckLimitVal);

                    // 増えたチェック数を表示する
                    _mainPopUpCtrl.dispPopUp(MainPopUpController.POPUP_TYPE.PLUS_CHECK_COUNT, currentCheckLimitVal, afterCheckLimitVal);
                    // The gauge is redrawn with the returned limit rather than the value read
                    // above.
                    _mainDispCtrl.dispCheckGage(afterCheckLimitVal, _localData.currentIssueCheckCount);

                    // Unityが用意するイベントエンドポイントに接続してイベントを登録する
                    SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.PLAY_AD_MOVIE_CHECK_PLUS);
                }
                break;
        }
    }

    /*
    **movie再生失敗時処理
    **-------------------------
    */
    public void playAdMovieFailedAfter()
    {
        // Reports the failure with an OK-only popup; the check limit stays unchanged.
        _mainPopUpCtrl.dispPopUp(MainPopUpController.POPUP_TYPE.FAILED_MOVIE_AD);
    }

    public void debug(int debugNo = 0)
    {
        switch (debugNo)
        {
            // Logs fields of the current issue, then starts an ad run as if Yes had been tapped on
            // CAN_NOT_CHECK. Case 2 builds its own MIssueAccess only to log the checked count.
            case (1):
                Debug.Log("IsCheck:" + _localData.lstMIssue[_localData.currentIssueIdx].IsCheck);
                Debug.Log("LastTimeResult1:" + _localData.lstMIssue[_localData.currentIssueIdx].LastTimeResult1);
                Debug.Log("LastTimeResult2:" + _localData.lstMIssue[_localData.currentIssueIdx].LastTimeResult2);
                Debug.Log("LastTimeResult3:" + _localData.lstMIssue[_localData.currentIssueIdx].LastTimeResult3);
                Debug.Log("LastUpdateHour:" + _localData.lstMIssue[_localData.currentIssueIdx].LastUpdateHour);
                Debug.Log("LastUpdateMinute:" + _localData.lstMIssue[_localData.currentIssueIdx].LastUpdateMinute);
                _mainPopUpCtrl.startProgress(MainPopUpController.PROGRESS_TYPE.PLAY_MOVIE_AD_PLUS_CHECK);
                break;
            case (2):
                MIssueAccess mia = new MIssueAccess();
                Debug.Log("チェックされている問題は " + mia.getIssueCheckCount() + " 問だみょん");
                break;

        }
    }

    public void debugDisp(int num = 0)
    {
    }

}
