/*
 * Loads quiz questions from local tables into the LocalData component on the same GameObject, then
 * records answers, scores, check marks and answer history back through the access objects. Awake
 * creates the access objects, caches the system row and display type, and reads the
 * checked-question count. Every setIssueDataBy… method first resets the session counters and
 * sub-question lists, then fills lstMIssue; three of them also add one sub-question list per
 * category-99 question. During play, currentIssueIdx, currentIssuedBigIssueCount and
 * currentIssueSubIdx in LocalData select which entry the check, result and update methods read or
 * write.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ローカルストレージに保存されている情報へのCRUD
/// ***不変***
/// </summary>
public class DataController : MonoBehaviour
{
    // ローカルデータ
    private LocalData _localData;

    // マスターアクセスクラスのインスタンス
    private MSystemAccess _mSystemAccs;
    /// <summary>
    /// One access object per table, created once in Awake and reused; checkContentOpen and
    /// updateContentOpen create their own MContentAccess instead of using _mContentAccs.
    /// </summary>
    private MIssueAccess _mIssueAccs;
    private MIssueSubAccess _mIssueSubAccs;
    private MContentAccess _mContentAccs;

    // 現実世界の時刻
    public enum TIME_STAMP
    {
        /// <summary>
        /// Selector for getLocalTimeStamp; values start at 1, so the default value 0 matches no
        /// case there and yields 0.
        /// </summary>
        TARGET_YEAR = 1,
        TARGET_MONTH = 2,
        TARGET_DAY = 3,
        TARGET_HOUR = 4,
        TARGET_MINUTE = 5,
        TARGET_SEC = 6,
    }

    // Awake is called before the first frame update
    void Awake()
    {
        // LocalData must be on the same GameObject, since every later method reads and writes
        // session state through this reference.
        this._localData = GetComponent<LocalData>();
        this._mSystemAccs = new MSystemAccess();
        this._mIssueAccs = new MIssueAccess();
        this._mIssueSubAccs = new MIssueSubAccess();
        this._mContentAccs = new MContentAccess();
        // Takes the first row returned for key 1; updateCheckLimitCount later keeps this cached
        // entity in step with the stored row.
        this._localData.mSystemEntity = this._mSystemAccs.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1)[0];

        List<MContentEntity> lstMContent = this._mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE);
        // With no display-type row, issueDispType keeps whatever value it already had.
        if (lstMContent.Count > 0)
        {
            this._localData.issueDispType = lstMContent[0].ContentStatus;
        }

        // データ取得時に一緒に現チェック数をセットしてしまう
        this.setCurrentCheckCount();
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// 問題をランダムにセット
    /// </summary>
    public void setIssueDataByRandom()
    {
        this.setIssueDataBeforeInit();

        // ランダムで読み込む問題を特定
        var issueCount = 10;
        // Slots start at 0 and candidates run from 1 to 16, so an unfilled slot never counts as a
        // duplicate.
        int[] categoryNoAry = new int[issueCount];
        for (int i = 0; i < categoryNoAry.Length; i++)
        {
            bool checkFlg = false;
            int tempNo = 0;
            // Redraws until the number is not yet in the array, giving 10 distinct numbers out of
            // 16; e.g. if 3 and 7 are taken and 7 is drawn, the loop repeats.
            while (!checkFlg)
            {
                checkFlg = true;
                // Range with int bounds excludes the upper bound, so this yields 0 to 15, shifted
                // to 1 to 16.
                tempNo = UnityEngine.Random.Range(0, 16) + 1;
                for (int j = 0; j < categoryNoAry.Length; j++)
                {
                    if ( tempNo == categoryNoAry[j] )
                    {
                        checkFlg = false;
                        break;
                    }
                }
            }
            categoryNoAry[i] = tempNo;
        }

        // No sub-question lists are built here, so lstMIssueSub stays empty after the reset.
        this._localData.lstMIssue = this._mIssueAccs.selectDataByRandom(categoryNoAry);
    }

    /// <summary>
    /// チェック問題をセット
    /// </summary>
    public void setIssueDataByChecked()
    {
        this.setIssueDataBeforeInit();

        this._localData.lstMIssue = this._mIssueAccs.selectDataByChecked();

        // Category 99 marks a big question; each one appends one inner list to lstMIssueSub in
        // lstMIssue order, so the n-th big question's parts sit at index n, the index
        // currentIssuedBigIssueCount supplies in checkCorrectSeiGo.
        for (int i = 0; i < this._localData.lstMIssue.Count; i++)
        {
            if ( this._localData.lstMIssue[i].IssueCategory == 99 )
            {
                this.setIssueSubData(this._localData.lstMIssue[i].IssueClass, this._localData.lstMIssue[i].MoshiNo, this._localData.lstMIssue[i].IssueNo);
            }
        }
    }

    /// <summary>
    /// カテゴリ別問題をセット
    /// </summary>
    public void setIssueDataByCategory(int category, int count)
    {
        this.setIssueDataBeforeInit();

        this._localData.lstMIssue = this._mIssueAccs.selectDataByCategory(category, count);

        // Same big-question pass as in setIssueDataByChecked, keeping lstMIssueSub in the order of
        // this load.
        for (int i = 0; i < this._localData.lstMIssue.Count; i++)
        {
            if (this._localData.lstMIssue[i].IssueCategory == 99)
            {
                this.setIssueSubData(this._localData.lstMIssue[i].IssueClass, this._localData.lstMIssue[i].MoshiNo, this._localData.lstMIssue[i].IssueNo);
            }
        }
    }
    
    /// <summary>
    /// 模試別問題をセット
    /// </summary>
    public void setIssueDataByMoshi(int moshiNo, int count)
    {
        this.setIssueDataBeforeInit();
        
        this._localData.lstMIssue = this._mIssueAccs.selectDataByMoshi(moshiNo, count);

        // Same big-question pass as in setIssueDataByChecked, keeping lstMIssueSub in the order of
        // this load.
        for (int i = 0; i < this._localData.lstMIssue.Count; i++)
        {
            if (this._localData.lstMIssue[i].IssueCategory == 99)
            {
                this.setIssueSubData(this._localData.lstMIssue[i].IssueClass, this._localData.lstMIssue[i].MoshiNo, this._localData.lstMIssue[i].IssueNo);
            }
        }
    }

    /// <summary>
    /// 問題サブデータをセットする
    /// </summary>
    public void setIssueSubData(int issueClass, int moshiNo, int issueNo)
    {
        // The empty list goes in first so an entry exists even when the query returns no rows;
        // this keeps exactly one inner list per big question.
        this._localData.lstMIssueSub.Add(new List<MIssueSubEntity>());
        var tempMIssueSubList = this._mIssueSubAccs.selectData(MIssueSubAccess.SELECT_PATERN.M_ISSUE_SUB_SELECT_BY_ISSUE_NO, issueClass, moshiNo, issueNo, 0);
        if ( tempMIssueSubList.Count > 0 )
        {
            // Replaces the placeholder just added, which is always the last element.
            this._localData.lstMIssueSub[this._localData.lstMIssueSub.Count - 1] = tempMIssueSubList;
        }
    }

    /// <summary>
    /// Loads through selectDataByImageIssue with argument 1; no sub-question lists are built.
    /// </summary>
    public void setIssueDataByCategoryImage()
    {
        this.setIssueDataBeforeInit();

        this._localData.lstMIssue = this._mIssueAccs.selectDataByImageIssue(1);
    }

    /// <summary>
    /// Loads through selectDataByImageIssue with argument 2; no sub-question lists are built.
    /// </summary>
    public void setIssueDataByMoshiImage()
    {
        this.setIssueDataBeforeInit();

        this._localData.lstMIssue = this._mIssueAccs.selectDataByImageIssue(2);
    }

    /// <summary>
    /// 問題をセットする前の初期化セット
    /// </summary>
    private void setIssueDataBeforeInit()
    {
        // lstMIssueSub is cleared too, so sub lists from an earlier load never come before the new
        // ones.
        this._localData.lstMIssueSub.Clear();
        // Zeroes the per-session counters so the indexes into lstMIssue and lstMIssueSub start at
        // the first entry again.
        this._localData.score = 0;
        this._localData.currentIssueIdx = 0;
        this._localData.currentIssueSubIdx = 0;
        this._localData.currentIssuedBigIssueCount = 0;
        this._localData.answerCount = 0;
        this._localData.currentCorrectCount = 0;
    }

    /// <summary>
    /// 正誤チェック
    /// 成功なら、true、失敗ならfalseを返却
    /// </summary>
    /// <param name="answer">回答ボタン 正誤です = true ばつです = false</param>
    public bool checkCorrectSeiGo( bool answer, bool isBigIssue )
    {
        // The result equals answer when the stored CorrectAnswer is 1 and its negation for any
        // other value; e.g. CorrectAnswer 0 with answer false returns true.
        bool result = false;
        // isBigIssue picks the source: the current entry of lstMIssue, or the part at
        // lstMIssueSub[currentIssuedBigIssueCount][currentIssueSubIdx], so both indexes must point
        // into loaded lists first.
        if ( !isBigIssue )
        {
            // 大問扱いじゃない場合
            if (this._localData.lstMIssue[this._localData.currentIssueIdx].CorrectAnswer == 1)
            {
                // ○問題の場合
                if (answer)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                // 判定がバツだった場合
                if (answer)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
        }
        else
        {
            // 大問扱いの場合
            if (this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].CorrectAnswer == 1)
            {
                if (answer)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                // 判定がバツだった場合
                if (answer)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 大問扱いの最後の問題かどうか
    /// </summary>
    /// <returns>true:最後 false:最後じゃない</returns>
    public bool checkCurrentIssueIsLastIssueSub( int currentIssueSubIdx, int issueSubCount )
    {
        bool result = false;
        // True when the index is the last valid one or beyond; e.g. index 2 of 3 parts gives 2+1
        // >= 3, true, while index 1 gives false.
        if ( currentIssueSubIdx + 1 >= issueSubCount )
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// 大問のすべての問題の回答結果が正解だったかチェック
    /// </summary>
    /// <param name="lstMIssueSub"></param>
    public bool checkIssueSubIsAllCorrect( List<MIssueSubEntity> lstMIssueSub )
    {
        // Starts true, so an empty list counts as all correct; any CurrentResult other than 1,
        // including 0 for unanswered, makes it false.
        bool isResult = true;
        for (int i = 0; i < lstMIssueSub.Count; i++)
        {
            if (lstMIssueSub[i].CurrentResult != 1)
            {
                isResult = false;
                break;
            }
        }

        return isResult;
    }

    /// <summary>
    /// チェックボタンのチェック入れたときの情報のセット
    /// </summary>
    /// <param name="check"></param>
    public void updateIsCheck( bool check )
    {
        // The same 0 or 1 goes to the in-memory issue and to storage, keyed by the six identifying
        // fields of the current issue.
        this._localData.lstMIssue[this._localData.currentIssueIdx].IsCheck = ( !check ? 0 : 1 );
        this._mIssueAccs.updateData("IsCheck", this._localData.lstMIssue[this._localData.currentIssueIdx].IssueClass, this._localData.lstMIssue[this._localData.currentIssueIdx].MoshiNo, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueCategory, this._localData.lstMIssue[this._localData.currentIssueIdx].CategoryInternalNo, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueType, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueNo, ( !check ? 0 : 1 ));

        // 現チェック問題数もセット
        this.setCurrentCheckCount();
    }

    /// <summary>
    /// 問題に結果を反映する　正解2の場合は専用メソッドから
    /// </summary>
    public void setResultAnswerToIssue( bool isCorrect )
    {
        // 1 means correct and 2 incorrect; entries never set keep 0, which slideSetLastTimeResult
        // skips.
        this._localData.lstMIssue[this._localData.currentIssueIdx].CurrentResult = (isCorrect ? 1 : 2);
    }

    /// <summary>
    /// 大問の小問に結果を反映する　正解2の場合は専用メソッドから
    /// </summary>
    public void setResultAnswerToIssueSub(bool isCorrect)
    {
        // Uses the same two indexes as the big-question branch of checkCorrectSeiGo.
        this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].CurrentResult = (isCorrect ? 1 : 2);
    }

    /// <summary>
    /// 開始から完了になったときにローカルに保存されているコンテンツ最終更新日時を上書きする
    /// </summary>
    public void setLastUpdateTime()
    {
        // Only the current issue is stamped; each field reads the clock through its own
        // getLocalTimeStamp call.
        this._localData.lstMIssue[this._localData.currentIssueIdx].LastUpdateYear = this.getLocalTimeStamp(TIME_STAMP.TARGET_YEAR);
        this._localData.lstMIssue[this._localData.currentIssueIdx].LastUpdateMonth = this.getLocalTimeStamp(TIME_STAMP.TARGET_MONTH);
        this._localData.lstMIssue[this._localData.currentIssueIdx].LastUpdateDay = this.getLocalTimeStamp(TIME_STAMP.TARGET_DAY);
        this._localData.lstMIssue[this._localData.currentIssueIdx].LastUpdateHour = this.getLocalTimeStamp(TIME_STAMP.TARGET_HOUR);
        this._localData.lstMIssue[this._localData.currentIssueIdx].LastUpdateMinute = this.getLocalTimeStamp(TIME_STAMP.TARGET_MINUTE);
        this._localData.lstMIssue[this._localData.currentIssueIdx].LastUpdateSecond = this.getLocalTimeStamp(TIME_STAMP.TARGET_SEC);
    }

    /// <summary>
    /// データベースに保存されている前回結果を一つ後ろにズラす
    /// 直近の試行結果を反映
    /// </summary>
    public void slideSetLastTimeResult()
    {
        for(int i = 0; i < this._localData.lstMIssue.Count; i++)
        {
            // Unanswered entries (0) keep their history; answered ones push results down one slot
            // and drop LastTimeResult3; e.g. history 1,2,1 with current 2 becomes 2,1,2.
            if ( this._localData.lstMIssue[i].CurrentResult != 0 )
            {
                this._localData.lstMIssue[i].LastTimeResult3 = this._localData.lstMIssue[i].LastTimeResult2;
                this._localData.lstMIssue[i].LastTimeResult2 = this._localData.lstMIssue[i].LastTimeResult1;
                this._localData.lstMIssue[i].LastTimeResult1 = this._localData.lstMIssue[i].CurrentResult;
            }
        }
    }

    /// <summary>
    /// 結果内容の更新
    /// 終了したときだけ呼ぶ
    /// </summary>
    public void updateResultData()
    {
        // Passes the whole in-memory list, so the history shift and timestamps set beforehand are
        // part of what is passed.
        this._mIssueAccs.updateDataResult(this._localData.lstMIssue);
    }

    /// <summary>
    /// 直近の結果で間違っていた問題のチェックをすべてつける
    /// </summary>
    public void incorrectAnswerAllCheck()
    {
        for(int i = 0; i < this._localData.lstMIssue.Count; i++)
        {
            // Reads LastTimeResult1, which slideSetLastTimeResult fills from CurrentResult, so
            // that shift has to run first for this session's misses to be found.
            if ( this._localData.lstMIssue[i].LastTimeResult1 == 2 )
            {
                this._mIssueAccs.updateData("IsCheck", this._localData.lstMIssue[i].IssueClass, this._localData.lstMIssue[i].MoshiNo, this._localData.lstMIssue[i].IssueCategory, this._localData.lstMIssue[i].CategoryInternalNo, this._localData.lstMIssue[i].IssueType, this._localData.lstMIssue[i].IssueNo, 1);
            }
        }
    }

    /// <summary>
    /// チェック問題数を取得して現在のチェック問題数に値を格納
    /// </summary>
    private void setCurrentCheckCount()
    {
        // Called from Awake and after each updateIsCheck, so the cached count follows check
        // changes made through this class.
        this._localData.currentIssueCheckCount = this._mIssueAccs.getIssueCheckCount();
    }

    /// <summary>
    /// 除外内容の更新
    /// </summary>
    /// <param name="val"></param>
    public void updateExclusion( int val )
    {
        // Writes val as given to the Exclusion field of the current issue; the in-memory entry is
        // not changed.
        this._mIssueAccs.updateData("Exclusion", this._localData.lstMIssue[this._localData.currentIssueIdx].IssueClass, this._localData.lstMIssue[this._localData.currentIssueIdx].MoshiNo, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueCategory, this._localData.lstMIssue[this._localData.currentIssueIdx].CategoryInternalNo, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueType, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueNo, val);

    }

    /// <summary>
    /// 模試結果インサート
    /// </summary>
    /// <param name="moshiNo"></param>
    /// <param name="correctCount"></param>
    /// <param name="issueCount"></param>
    public void insertMoshiResult(int moshiNo, int correctCount, int issueCount)
    {
        DMoshiResultAccess dMoshiResultAccess = new DMoshiResultAccess();
        // The new row's ResultNum is the last one plus 1, e.g. 4 becomes 5.
        int resultNum = dMoshiResultAccess.getLastResultNum();
        DMoshiResultEntity dMoshiResultEntity = new DMoshiResultEntity();
        dMoshiResultEntity.ResultNum = (resultNum + 1);
        dMoshiResultEntity.MoshiNo = moshiNo;
        dMoshiResultEntity.CorrectCount = correctCount;
        dMoshiResultEntity.IssueCount = issueCount;
        // Score is taken from _localData.score, not from calcScore, so the caller has to store the
        // score there before this call.
        dMoshiResultEntity.Score = this._localData.score;
        dMoshiResultAccess.insertData(dMoshiResultEntity);
    }

    /// <summary>
    /// スコア計算
    /// 正解は1点、大問は正解全て選べたら2点
    /// </summary>
    public int calcScore()
    {
        // Normal questions add 1 each when CurrentResult is 1; category-99 questions are skipped
        // here and scored through their sub lists.
        int score = 0;
        for (int i = 0; i < this._localData.lstMIssue.Count; i++)
        {
            if ( this._localData.lstMIssue[i].IssueCategory != 99 )
            {
                if ( this._localData.lstMIssue[i].CurrentResult == 1 )
                {
                    score += 1;
                }
            }
        }

        // Each big question adds 2 only when every part is correct; e.g. 7 correct normal
        // questions plus one fully correct big question give 7+2=9.
        for (int i = 0; i < this._localData.lstMIssueSub.Count; i++)
        {
            bool isAllCorrect = true;
            for(int j = 0; j < this._localData.lstMIssueSub[i].Count; j ++)
            {
                if( this._localData.lstMIssueSub[i][j].CurrentResult != 1 )
                {
                    isAllCorrect = false;
                    break;
                }
            }
            if ( isAllCorrect )
            {
                score += 2;
            }
        }

        return score;
    }

    /// <summary>
    /// 全データの初期化
    /// </summary>
    public void updateAllInit()
    {
        this._mIssueAccs.updateDataAllInit();
    }

    /// <summary>
    /// チェック問題数取得
    /// </summary>
    public int currentCheckCount()
    {
        // Unlike setCurrentCheckCount, returns the count without caching it in LocalData.
        return this._mIssueAccs.getIssueCheckCount();
    }

    /// <summary>
    /// チェック最大値の増加　チェック数が上限に達した時に動画広告で起動
    /// </summary>
    public int updateCheckLimitCount( int currentLimit )
    {
        int result = 0;
        // Raises the limit by 5, e.g. 20 becomes 25, and writes it to the system row with key 1
        // and to the cached mSystemEntity so both agree.
        int currentCheckLimit = currentLimit + 5;
        this._mSystemAccs.updateData("CurrentCheckLimit", 1, currentCheckLimit);
        this._localData.mSystemEntity.CurrentCheckLimit = currentCheckLimit;
        result = currentCheckLimit;
        return result;
    }

    /// <summary>
    /// クリスプモードの帯状のアニメーション用
    /// </summary>
    public GlobalData.CRISP_BIG_BANNER lotCrispBigBanner()
    {
        GlobalData.CRISP_BIG_BANNER result = GlobalData.CRISP_BIG_BANNER.NONE;

        // The int Range excludes 3, so 0, 1 or 2 each pick one banner with equal chance and the
        // NONE default is not returned.
        switch ( UnityEngine.Random.Range(0, 3) )
        {
            case 0:
                result = GlobalData.CRISP_BIG_BANNER.BONUS_PEKA;
                break;
            case 1:
                result = GlobalData.CRISP_BIG_BANNER.PLUS_GOD;
                break;
            case 2:
                result = GlobalData.CRISP_BIG_BANNER.ICHI_GAME_COMBO;
                break;
        }
        return result;
    }

    public GlobalData.RETURN_TITLE_EVENT getReturnTitleEvent()
    {
        // Later checks overwrite earlier ones, so dark mode wins over the big-question notice,
        // which wins over the review request and the ad default; e.g. 95 answers with both
        // contents closed gives ANNOUNCE_OPEN_DARK_MODE.
        GlobalData.RETURN_TITLE_EVENT result = GlobalData.RETURN_TITLE_EVENT.INTERSTITIAL_AD;
        int catIssueAnsweredCount = this._mIssueAccs.getCategoryIssueAnsweredCount();
        // Thresholds are strict: exactly 30 answered questions does not yet trigger the review
        // request.
        if (this._localData.mSystemEntity.ReviewFlg == 0 && catIssueAnsweredCount > 30)
        {
            result = GlobalData.RETURN_TITLE_EVENT.PLEASE_REVIEW;
        }
        
        if (!this.checkContentOpen(MContentAccess.CONTENT_TYPE.CATEGORY_BIG_ISSUE) && catIssueAnsweredCount > 60)
        {
            result = GlobalData.RETURN_TITLE_EVENT.ANNOUNCE_OPEN_BIG_ISSUE;
        }

        if (!this.checkContentOpen(MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING) && catIssueAnsweredCount > 90)
        {
            result = GlobalData.RETURN_TITLE_EVENT.ANNOUNCE_OPEN_DARK_MODE;
        }
        

        return result;
    }

    public bool checkContentOpen( MContentAccess.CONTENT_TYPE content )
    {
        bool result = false;
        MContentAccess mContentAccs = new MContentAccess();
        List<MContentEntity> lstMContent = mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, content);
        // A missing row counts as closed, as does any IsOpen value other than 1.
        if ( lstMContent.Count > 0 && lstMContent[0].IsOpen == 1 )
        {
            result = true;
        }
        return result;
    }

    public void updateContentOpen(MContentAccess.CONTENT_TYPE content, bool isOpen = true )
    {
        MContentAccess mContentAccs = new MContentAccess();
        // false stores 0 and true stores 1; with the argument omitted the content is opened.
        mContentAccs.updateData("IsOpen", content, ( !isOpen ? 0 : 1 ));
    }

    public int getLocalTimeStamp(TIME_STAMP timeStamp)
    {
        int result = 0;
        // Each call reads DateTime.Now separately; an unmatched selector returns 0.
        switch (timeStamp)
        {
            case TIME_STAMP.TARGET_YEAR:
                result = System.DateTime.Now.Year;
                break;
            case TIME_STAMP.TARGET_MONTH:
                result = System.DateTime.Now.Month;
                break;
            case TIME_STAMP.TARGET_DAY:
                result = System.DateTime.Now.Day;
                break;
            case TIME_STAMP.TARGET_HOUR:
                result = System.DateTime.Now.Hour;
                break;
            case TIME_STAMP.TARGET_MINUTE:
                result = System.DateTime.Now.Minute;
                break;
            case TIME_STAMP.TARGET_SEC:
                result = System.DateTime.Now.Second;
                break;
        }
        return result;
    }
}
