/*
 * Drives the quiz screen's display. It themes the panels, runs a countdown, then types each
 * question out one character at a time, shows the result, the commentary and the next button, and
 * fades questions out. Data comes from LocalData on the manager object (issue lists, current
 * indices, settings) and from the image, category and content access classes. Control goes back to
 * MainSceneManager through its tapEnable, correctDispNow and baseIssueDispNow flags and its
 * issueFadeOutAfter callback. Timing is built from DOTween tweens and delayed calls, each step
 * starting the next, so Update does nothing. The frame rate is raised to 60 while a chain animates
 * and set back to 30 when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// The scene must give objMainMngr both a MainSceneManager and a LocalData component; almost every
/// method here reads them through the fields set in Awake.
/// </summary>
public class MainDispController : MonoBehaviour
{
    [SerializeField]
    private GameObject objMainMngr;
    [SerializeField]
    private GameObject pnlBackGround;
    [SerializeField]
    private GameObject pnlFotter;

    [SerializeField]
    private Button btnNext;
    [SerializeField]
    private Button btnNextScreen;
    [SerializeField]
    private TextMeshProUGUI txtBtnNextText;

    [SerializeField]
    private Image imgNextScreenText;

    [SerializeField]
    private Image imgAnswerResult;
    [SerializeField]
    private Sprite sprtAnswerResultCorrect;
    [SerializeField]
    private Sprite sprtAnswerResultIncorrect;

    [SerializeField]
    private Image imgCommentaryFrame;
    [SerializeField]
    private GameObject objIssue;
    [SerializeField]
    private GameObject objBigIssue;
    [SerializeField]
    private TextMeshProUGUI txtIssue;
    [SerializeField]
    private TextMeshProUGUI txtCommentary;
    [SerializeField]
    private TextMeshProUGUI txtCorrectAnswer;
    [SerializeField]
    private TextMeshProUGUI txtAnswerResult;
    [SerializeField]
    private TextMeshProUGUI txtIssueNum;
    [SerializeField]
    private Image imgIssueNumGageBase;
    [SerializeField]
    private Image imgIssueNumGage;

    [SerializeField]
    private Button btnSeiGo_Sei;
    [SerializeField]
    private Button btnSeiGo_Go;

    [SerializeField]
    private TextMeshProUGUI txtIssueA;
    [SerializeField]
    private TextMeshProUGUI txtIssueB;

    [SerializeField]
    private Image imgCheck;
    [SerializeField]
    private Image imgCheckGageBase;
    [SerializeField]
    private Image imgCheckGage;
    [SerializeField]
    private TextMeshProUGUI txtCheck;

    [SerializeField]
    private Image imgBackGround;
    [SerializeField]
    private GameObject objIssueImage;
    [SerializeField]
    private Image imgIssueImage;

    [SerializeField]
    private Image imgBigIssueBase;
    [SerializeField]
    private Image imgBigIssueA;
    [SerializeField]
    private Image imgBigIssueB;

    [SerializeField]
    private GameObject objIssueSubMark;
    [SerializeField]
    private Image imgIssueSubNum1;
    [SerializeField]
    private Image imgIssueSubNum2;
    [SerializeField]
    private Image imgIssueSubNum3;

    [SerializeField]
    private TextMeshProUGUI txtCategory;
    [SerializeField]
    private TextMeshProUGUI txtIssueNumDetail;

    [SerializeField]
    private Sprite sprtCheck;
    [SerializeField]
    private Sprite sprtCheckNone;

    [SerializeField]
    private Sprite sprtBtnSeiGoW_Sei;
    [SerializeField]
    private Sprite sprtBtnSeiGoW_Go;
    [SerializeField]
    private Sprite sprtBtnSeiGoG_Sei;
    [SerializeField]
    private Sprite sprtBtnSeiGoG_Go;

    [SerializeField]
    private Image imgCountDownGage;

    [SerializeField]
    private TextMeshProUGUI txtCountDownNum;

    /// <summary>
    /// Fetched from objMainMngr in Awake; LocalData supplies the issue lists, the current indices
    /// and the system settings that nearly every method reads.
    /// </summary>
    private MainSceneManager _mainSceneMngr;
    private LocalData _localData;

    /// <summary>
    /// Data access objects created once in Awake and reused for every lookup of issue images,
    /// category names and content flags.
    /// </summary>
    private MIssueImageAccess _mIssueImageAccs;
    private MCategoryAccess _mCategoryAccs;
    private MContentAccess _mContentAccs;

    /// <summary>
    /// Issue text box widths: 740 when the question has no picture, and 460 when it shares the row
    /// with one (see setIssueTextWidth).
    /// </summary>
    private const float ISSUE_TEXT_WIDTH_NO_IMAGE = 740f;
    private const float ISSUE_TEXT_WIDTH_IMAGE = 460f;

    /// <summary>
    /// Seconds between characters in the typing chains. A 40-character text seeded with 5
    /// characters needs 35 steps, about 0.7 s at the normal speed.
    /// </summary>
    private const float TYPING_SPEED_NORMAL = 0.02f;
    private const float TYPING_SPEED_HIGH = 0.006f;
    /// <summary>
    /// Delay used by all three typing methods; Start sets it to the normal speed.
    /// </summary>
    private float _typingSpeed;

    /// <summary>
    /// Text typed so far into txtIssue or txtIssueA. Both dispIssueTyping and dispBaseIssueTyping
    /// grow it by one character per step and compare it with the full text to know when to stop.
    /// </summary>
    private string _currentDispIssue;
    /// <summary>
    /// Text typed so far into txtIssueB, grown and compared in the same way by dispIssueSubTyping.
    /// </summary>
    private string _currentDispIssueSub;

    /// <summary>
    /// True from dispAnswerResult until the next dispIssue. The main and sub typing chains check it
    /// and jump to the full text on their next step.
    /// </summary>
    private bool _dispAnswerResult;

    /// <summary>
    /// Countdown value. It starts at 3 and is lowered after each gauge fill, and reaching 0 ends
    /// the countdown.
    /// </summary>
    private int _currentCountDownNum;

    void Awake()
    {
        // Both components are fetched before init, because init reads ScreenMode and content
        // settings through _localData.
        _mainSceneMngr = this.objMainMngr.GetComponent<MainSceneManager>();
        this._localData = this.objMainMngr.GetComponent<LocalData>();
        this._mIssueImageAccs = new MIssueImageAccess();
        this._mCategoryAccs = new MCategoryAccess();
        this._mContentAccs = new MContentAccess();
        this.init();
        this.setFotterPanelPos();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after this object's Awake, so the state set up by init is already in place;
        // here the check gauge is drawn from the current limit and count.
        this.dispCommentary(false);
        this.imgAnswerResult.gameObject.SetActive(false);
        this.dispNextButton(false);
        this.dispCheckGage(this._localData.mSystemEntity.CurrentCheckLimit, this._localData.currentIssueCheckCount);
        this._typingSpeed = TYPING_SPEED_NORMAL;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears every question text, hides the issue panels, the result image, the next button and
    /// the countdown, then applies the colors for ScreenMode. It does not move the footer, so it
    /// can run more than once without shifting the layout.
    /// </summary>
    public void init()
    {
        this.dispCommentary(false);
        this.txtIssue.text = string.Empty;
        this.txtIssueA.text = string.Empty;
        this.txtIssueB.text = string.Empty;
        this.txtCategory.text = string.Empty;
        this.objIssueSubMark.SetActive(false);
        this.objIssue.SetActive(false);
        this.objBigIssue.SetActive(false);
        this.imgAnswerResult.gameObject.SetActive(false);
        this.dispNextButton(false);
        this.imgBigIssueA.sprite = null;
        this.imgBigIssueB.sprite = null;
        this.imgCountDownGage.gameObject.SetActive(false);

        // ScreenMode 0 gives dark text on a white background and 1 gives white text on a black
        // one. Any other value leaves the colors and button sprites as the scene set them.
        if (this._localData.mSystemEntity.ScreenMode == 0)
        {
            //明るい
            this.pnlBackGround.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            this.imgBackGround.color = new Color(1f, 1f, 1f);
            this.imgBigIssueBase.color = new Color(0.9f, 0.9f, 0.9f);
            this.txtIssue.color = new Color(0f, 0f, 0f);
            this.txtIssueA.color = new Color(0f, 0f, 0f);
            this.txtIssueB.color = new Color(0f, 0f, 0f);
            this.txtIssueNum.color = new Color(0f, 0f, 0f);
            this.txtCheck.color = new Color(0f, 0f, 0f);
            btnSeiGo_Sei.image.sprite = this.sprtBtnSeiGoW_Sei;
            btnSeiGo_Go.image.sprite = this.sprtBtnSeiGoW_Go;
        }
        else if (this._localData.mSystemEntity.ScreenMode == 1)
        {
            //暗い
            this.pnlBackGround.GetComponent<Image>().color = new Color(0f, 0f, 0f);
            this.imgBackGround.color = new Color(0f, 0f, 0f);
            this.imgBigIssueBase.color = new Color(0.15f, 0.15f, 0.15f);
            this.txtIssue.color = new Color(1f, 1f, 1f);
            this.txtIssueA.color = new Color(1f, 1f, 1f);
            this.txtIssueB.color = new Color(1f, 1f, 1f);
            this.txtIssueNum.color = new Color(1f, 1f, 1f);
            this.txtCheck.color = new Color(1f, 1f, 1f);
            btnSeiGo_Sei.image.sprite = this.sprtBtnSeiGoG_Sei;
            btnSeiGo_Go.image.sprite = this.sprtBtnSeiGoG_Go;
        }

        // This runs after the theme branch so that a SEIGO_BUTTON_DESIGN row with ContentStatus 2
        // switches the buttons to the dark-theme sprites even in bright mode. With no row or
        // another status, the theme's choice stands.
        List<MContentEntity> lstContent = this._mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY
                                                                        , MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN);

        if(lstContent.Count > 0)
        {
            if (lstContent[0].ContentStatus == 2)
            {
                btnSeiGo_Sei.image.sprite = this.sprtBtnSeiGoG_Sei;
                btnSeiGo_Go.image.sprite = this.sprtBtnSeiGoG_Go;
            }
        }
    }

    private void setFotterPanelPos()
    {
        // On screens that fail the 3:4 check the footer is raised by 75 units. The shift adds to
        // the current y, so it runs once, from Awake, and not from init.
        if(!SingletonMonoBehaviour<CommonUtil>.Instance.checkScreenSize3_4())
        {
            this.pnlFotter.transform.localPosition = new Vector2(0f, this.pnlFotter.transform.localPosition.y + 75f);
        }
    }

    /// <summary>
    /// Swaps the check image between its marked and unmarked sprites and changes nothing else.
    /// </summary>
    public void dispCheck(bool isCheck)
    {
        if (!isCheck)
        {
            this.imgCheck.sprite = this.sprtCheckNone;
        }
        else
        {
            this.imgCheck.sprite = this.sprtCheck;
        }
    }

    /// <summary>
    /// Shows the correct or incorrect sprite with a colored label over the question. It sets
    /// _dispAnswerResult so any typing chain still running finishes at once, tells the manager
    /// correctDispNow, and immediately schedules its own fade-out.
    /// </summary>
    public void dispAnswerResult(bool isCorrect)
    {
        this._dispAnswerResult = true;
        this.imgAnswerResult.color = new Color(this.imgAnswerResult.color.r, this.imgAnswerResult.color.g, this.imgAnswerResult.color.b, 1f);

        if (isCorrect)
        {
            this.imgAnswerResult.sprite = this.sprtAnswerResultCorrect;
            this.txtAnswerResult.color = new Color(0.21f, 0.6f, 1f);
            this.txtAnswerResult.text = "結果:正解";
        }
        else
        {
            this.imgAnswerResult.sprite = this.sprtAnswerResultIncorrect;
            this.txtAnswerResult.color = Color.red;
            this.txtAnswerResult.text = "結果:不正解";
        }

        // The image appears at 85% opacity, and hiddenAnswerResult fades it from this value.
        this.imgAnswerResult.color = new Color(this.imgAnswerResult.color.r, this.imgAnswerResult.color.g, this.imgAnswerResult.color.b, 0.85f);

        this.imgAnswerResult.gameObject.SetActive(true);

        this._mainSceneMngr.correctDispNow = true;
        this.hiddenAnswerResult();
    }

    /// <summary>
    /// Raises the frame rate for the fade, waits 0.75 s, then fades the result image to transparent
    /// over 0.5 s. After that it hides the image, shows the next button and drops back to 30 fps.
    /// </summary>
    public void hiddenAnswerResult()
    {
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_60);

        Sequence colorSequence = DOTween.Sequence();
        colorSequence.AppendInterval(0.75f)
            .Append(
                DOTween.To(() => this.imgAnswerResult.color,
               color => this.imgAnswerResult.color = color,
               new Color(this.imgAnswerResult.color.r, this.imgAnswerResult.color.g, this.imgAnswerResult.color.b, 0f),
               0.5f).OnComplete(() =>
               {
                   this.imgAnswerResult.gameObject.SetActive(false);
                   // toNext is true only when another question follows. With 10 questions, index 8
                   // gives 9 < 10, which is true; index 9 gives 10 < 10, which is false and
                   // selects the other label.
                   this.dispNextButton(true, (this._localData.currentIssueIdx + 1 < this._localData.lstMIssue.Count));
                   SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_30);
               }));
    }

    //次へボタンを表示する
    public void dispNextButton(bool disp, bool toNext = false)
    {
        // Both buttons are hidden first, so at most one can show. NextIssueSetting 0 picks btnNext
        // and any other value picks btnNextScreen; disp false leaves both hidden.
        this.btnNext.gameObject.SetActive(false);
        this.btnNextScreen.gameObject.SetActive(false);

        if (this._localData.mSystemEntity.NextIssueSetting == 0)
        {
            this.btnNext.gameObject.SetActive(disp);
        }
        else
        {
            this.btnNextScreen.gameObject.SetActive(disp);
        }

        // The shared label is set even when disp is false. toNext defaults to false, so callers
        // that leave it out get the second label.
        if (toNext)
        {
            this.txtBtnNextText.text = "次の問題へ";
        }
        else
        {
            this.txtBtnNextText.text = "結果に進む";
        }
    }

    /// <summary>
    /// Showing resets the frame's CanvasGroup to 0 before activating it, then fades it to 0.85 over
    /// 0.1 s, so each showing starts from transparent. Hiding is immediate, with no tween.
    /// </summary>
    public void dispCommentary(bool disp)
    {
        if (disp)
        {
            CanvasGroup canvasGrp = this.imgCommentaryFrame.gameObject.GetComponent<CanvasGroup>();
            canvasGrp.alpha = 0f;
            this.imgCommentaryFrame.gameObject.SetActive(true);
            DOTween.To(() => canvasGrp.alpha,
                      alpha => canvasGrp.alpha = alpha,
                      0.85f, 0.1f).SetEase(Ease.Linear);
        }
        else
        {
            this.imgCommentaryFrame.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the category, the detail line and the commentary for the issue at currentIssueIdx, and
    /// resets the panel alphas. Regular issues then use objIssue with an optional picture and
    /// txtIssue. Category 99 issues use objBigIssue and the sub-question row
    /// lstMIssueSub[currentIssuedBigIssueCount][currentIssueSubIdx]. tapEnable is set to true only
    /// at the end of whichever chain runs.
    /// </summary>
    public void dispIssue()
    {
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_60);
        this.dispCategory(this._localData.lstMIssue[this._localData.currentIssueIdx].MoshiNo, this._localData.lstMIssue[this._localData.currentIssueIdx].IssueCategory);
        this.dispIssueNumDetail(this._localData.lstMIssue[this._localData.currentIssueIdx].MoshiNo
                                , this._localData.lstMIssue[this._localData.currentIssueIdx].IssueCategory
                                , this._localData.lstMIssue[this._localData.currentIssueIdx].IssueNo);

        // Clearing the result flag lets the new typing chain run step by step; the manager is told
        // that no result is showing.
        this._dispAnswerResult = false;
        this._mainSceneMngr.correctDispNow = false;
        this.objIssue.SetActive(false);
        this.objBigIssue.SetActive(false);

        // The fade-out methods leave these CanvasGroups at 0, so they must be restored to 1 before
        // the next question is shown.
        this.objIssue.GetComponent<CanvasGroup>().alpha = 1f;
        this.objBigIssue.GetComponent<CanvasGroup>().alpha = 1f;

        this.txtIssueB.GetComponent<CanvasGroup>().alpha = 1f;

        if (this._localData.lstMIssue[this._localData.currentIssueIdx].IssueCategory != 99)
        {
            //小問ではない場合
            this.dispIssueSubNum(0);
            this.objIssue.SetActive(true);
            this.objIssueSubMark.SetActive(false);
            this.dispIssueImage();
            this.txtCommentary.text = this._localData.lstMIssue[this._localData.currentIssueIdx].Commentary;
            // CorrectAnswer 1 picks the first mark; any other value picks the second.
            this.txtCorrectAnswer.text = "正解:" + (this._localData.lstMIssue[this._localData.currentIssueIdx].CorrectAnswer == 1 ? "正" : "誤");

            this.setIssueTextWidth(this._localData.lstMIssue[this._localData.currentIssueIdx].IssueType);

            // issueDispType 2 shows the full text at once, and other values type it out. Typing is
            // seeded with the first five characters, so IssueText needs at least five characters
            // or Substring throws.
            if (this._localData.issueDispType != 2)
            {
                this.txtIssue.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText.Substring(0, 5);//0番目だとたまに表示されるので
                this._currentDispIssue = this.txtIssue.text;
                this.dispIssueTyping();
            }
            else
            {
                this.txtIssue.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText;
                // Without typing, taps are still held back until 0.25 s after the text appears.
                DOVirtual.DelayedCall(0.25f,
                   () => this._mainSceneMngr.tapEnable = true);
            }
        }
        else
        {
            this.objBigIssue.SetActive(true);
            this.objIssueSubMark.SetActive(true);

            // The marker count is the number of sub-questions in the current group, and
            // dispIssueSubNum shows at most three.
            this.dispIssueSubNum(this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount].Count);
            this.setFocusIssueSubNum(this._localData.currentIssueSubIdx);
            this.txtCorrectAnswer.text = "正解:" + (this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].CorrectAnswer == 1 ? "正" : "誤");

            // Sub-question 0 first shows the group's shared text through the page-turn animation.
            // baseIssueDispNow stays true until that text has been fully shown.
            if (this._localData.currentIssueSubIdx == 0)
            {
                //0番目の場合は大問のIssueを表示する
                this._mainSceneMngr.baseIssueDispNow = true;
                this.dispBigIssueImage();
            }
            else
            {
                this.txtCommentary.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].Commentary;

                // For later sub-questions the shared text in txtIssueA is shown whole, and only
                // txtIssueB is typed.
                this.txtIssueA.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText;

                if (this._localData.issueDispType != 2)
                {
                    this.txtIssueB.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText.Substring(0, 5);//0番目だとたまに表示されるので
                    this._currentDispIssueSub = this.txtIssueB.text;
                    this.dispIssueSubTyping();
                }
                else
                {
                    this.txtIssueB.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText;
                    DOVirtual.DelayedCall(0.25f,
                       () => this._mainSceneMngr.tapEnable = true);
                }
            }
        }
    }

    /// <summary>
    /// Loads the group picture into imgBigIssueB and slides it to x = 50 over 0.25 s. On completion
    /// it plays "se_page", copies the sprite to imgBigIssueA and snaps B back, so the new picture
    /// ends up in A. After a further 0.5 s the text step begins.
    /// </summary>
    private void dispBigIssueImage()
    {
        this.imgBigIssueB.sprite =
            this.getBigIssueImageSprite(this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageType,
                                        this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageTypeSub,
                                        this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageNo,
                                        this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageSubNo);

        // Saved before the tween so the completion callback can put the slid image back.
        Vector2 defaultPos = this.imgBigIssueB.gameObject.transform.localPosition;

        this.imgBigIssueB.transform.DOLocalMoveX(50f, 0.25f).SetEase(Ease.Linear)
            .OnComplete
            (
                () =>
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_page");
                    this.imgBigIssueA.sprite = this.imgBigIssueB.sprite;
                    this.imgBigIssueB.transform.localPosition = defaultPos;

                    DOVirtual.DelayedCall(0.5f,
                    () =>
                    {
                        this.dispBigIssueImageAfter();
                    });
                }
            );
    }

    /// <summary>
    /// Sets the sub-question commentary and clears txtIssueB, then shows the shared text in
    /// txtIssueA. It is either typed from a three-character seed, or, for issueDispType 2, shown at
    /// once, with the sub-question text 0.2 s later and taps enabled 0.2 s after that.
    /// </summary>
    private void dispBigIssueImageAfter()
    {
        this.txtCommentary.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].Commentary;
        this.txtIssueB.text = string.Empty;

        if (this._localData.issueDispType != 2)
        {
            this.txtIssueA.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText.Substring(0, 3);
            this._currentDispIssue = this.txtIssueA.text;
            this.dispBaseIssueTyping();
        }
        else
        {
            this.txtIssueA.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText;
            DOVirtual.DelayedCall(0.2f,
               () =>
               {
                   this._mainSceneMngr.baseIssueDispNow = false;
                   this.txtIssueB.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText;
                   DOVirtual.DelayedCall(0.2f,
                        () => this._mainSceneMngr.tapEnable = true);
               });
        }
    }

    /// <summary>
    /// One typing step: extends txtIssue by one character of IssueText. It then either finishes (30
    /// fps, tapEnable true) or schedules itself again after _typingSpeed. Each step reads the issue
    /// at currentIssueIdx afresh.
    /// </summary>
    public void dispIssueTyping()
    {
        // Once a result has been shown, the full text is written and the chain stops here without
        // changing the frame rate or tapEnable.
        if (_dispAnswerResult)
        {
            this.txtIssue.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText;
            return;
        }

        // The step takes the stored prefix length plus one. With "ABCDE" stored and IssueText
        // "ABCDEFG", this step writes "ABCDEF"; the next writes "ABCDEFG", which matches and ends
        // the chain.
        this.txtIssue.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText.Substring(0, this._currentDispIssue.Length + 1);
        this._currentDispIssue = this.txtIssue.text;

        if (this.txtIssue.text == this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText)
        {
            SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_30);
            this._mainSceneMngr.tapEnable = true;
        }
        else
        {
            DOVirtual.DelayedCall(_typingSpeed, () =>
            {
                this.dispIssueTyping();
            });
        }
    }

    /// <summary>
    /// Types the group's shared text into txtIssueA, with no result-flag check. When the text is
    /// complete it waits 0.3 s, clears baseIssueDispNow, and starts typing the sub-question into
    /// txtIssueB from a five-character seed.
    /// </summary>
    public void dispBaseIssueTyping()
    {
        this.txtIssueA.text = this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText.Substring(0, this._currentDispIssue.Length + 1);
        this._currentDispIssue = this.txtIssueA.text;

        if (this.txtIssueA.text == this._localData.lstMIssue[this._localData.currentIssueIdx].IssueText)
        {
            DOVirtual.DelayedCall(0.3f, () =>
            {
                this._mainSceneMngr.baseIssueDispNow = false;
                this.txtIssueB.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText.Substring(0, 5);//0番目だとたまに表示されるので
                this._currentDispIssueSub = this.txtIssueB.text;
                this.dispIssueSubTyping();
            });
        }
        else
        {
            DOVirtual.DelayedCall(_typingSpeed, () =>
            {
                this.dispBaseIssueTyping();
            });
        }
    }

    /// <summary>
    /// Steps like dispIssueTyping, but over the current sub-question text in txtIssueB, and ends at
    /// 30 fps with tapEnable true.
    /// </summary>
    public void dispIssueSubTyping()
    {
        if (_dispAnswerResult)
        {
            this.txtIssueB.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText;
            return;
        }

        this.txtIssueB.text = this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText.Substring(0, this._currentDispIssueSub.Length + 1);
        this._currentDispIssueSub = this.txtIssueB.text;

        if (this.txtIssueB.text == this._localData.lstMIssueSub[this._localData.currentIssuedBigIssueCount][this._localData.currentIssueSubIdx].IssueText)
        {
            SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_30);
            this._mainSceneMngr.tapEnable = true;
        }
        else
        {
            DOVirtual.DelayedCall(this._typingSpeed, () =>
            {
                this.dispIssueSubTyping();
            });
        }
    }

    /// <summary>
    /// IssueType 1 gives a 740-wide centered text box. IssueType 2 gives a 460-wide box moved 140
    /// left, leaving the right side for the picture. Type 99 and any other value keep the current
    /// size and position.
    /// </summary>
    private void setIssueTextWidth(int issueType)
    {
        RectTransform rectTrans = this.txtIssue.GetComponent<RectTransform>();

        switch (issueType)
        {
            case 1:
                rectTrans.sizeDelta = new Vector2(ISSUE_TEXT_WIDTH_NO_IMAGE, rectTrans.sizeDelta.y);
                this.txtIssue.transform.localPosition = new Vector2(0f, 0f);
                break;

            case 2:
                rectTrans.sizeDelta = new Vector2(ISSUE_TEXT_WIDTH_IMAGE, rectTrans.sizeDelta.y);
                this.txtIssue.transform.localPosition = new Vector2(-140f, 0f);
                break;

            case 99:
                break;
        }
    }

    /// <summary>
    /// With isOpening the counter reads 0 of the total and the gauge is hidden. Otherwise it shows
    /// the 1-based index: currentIssueIdx 4 of 10 gives "5/10" and a half-filled gauge.
    /// </summary>
    public void dispIssueNum(bool isOpening = false)
    {
        if (isOpening)
        {
            this.txtIssueNum.text = 0 + "/" + this._localData.lstMIssue.Count;
            this.dispIssueNumGage(this._localData.lstMIssue.Count, 0);
        }
        else
        {
            this.txtIssueNum.text = (this._localData.currentIssueIdx + 1) + "/" + this._localData.lstMIssue.Count;
            this.dispIssueNumGage(this._localData.lstMIssue.Count, (this._localData.currentIssueIdx + 1));
        }
    }

    /// <summary>
    /// An IssueImageType of 0 or below hides the picture. Otherwise the sprite is loaded and sized
    /// to its native pixels, and the container fades in from 0 over 0.25 s.
    /// </summary>
    public void dispIssueImage()
    {
        if (this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageType <= 0)
        {
            this.imgIssueImage.gameObject.SetActive(false);
            this.objIssueImage.SetActive(false);
        }
        else
        {
            CanvasGroup objCanvasGrp = this.objIssueImage.GetComponent<CanvasGroup>();
            objCanvasGrp.alpha = 0f;

            Sprite sprt = this.getIssueImageSprite(this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageType,
                                                    this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageTypeSub,
                                                    this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageNo,
                                                    this._localData.lstMIssue[this._localData.currentIssueIdx].IssueImageSubNo);

            this.imgIssueImage.sprite = sprt;

            this.imgIssueImage.SetNativeSize();
            // The image moves down by half its height: a 300-high sprite is placed at y = -150, so
            // its top edge meets the parent's origin when its pivot is centered.
            this.imgIssueImage.gameObject.transform.localPosition 
                = new Vector2(0f, -(this.imgIssueImage.gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f));

            this.imgIssueImage.gameObject.SetActive(true);
            this.objIssueImage.SetActive(true);

            DOTween.To(() => objCanvasGrp.alpha,
                      alpha => objCanvasGrp.alpha = alpha,
                      1f, 0.25f).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Draws a progress bar as a fraction of the base bar's width. A current value of 0 or below
    /// hides the bar. A current value at or above the total fills it, and this branch also avoids
    /// dividing when the total is 0.
    /// </summary>
    public void dispIssueNumGage(int totalIssueNum, int currentIssueNum)
    {
        if (currentIssueNum <= 0)
        {
            this.imgIssueNumGage.gameObject.SetActive(false);
        }
        else
        {
            this.imgIssueNumGage.gameObject.SetActive(true);

            Vector2 baseSize = this.imgIssueNumGageBase.gameObject.GetComponent<RectTransform>().sizeDelta;

            float dispMaxSizeX = 0f;
            if (currentIssueNum >= totalIssueNum)
            {
                dispMaxSizeX = baseSize.x;
            }
            else
            {
                dispMaxSizeX = baseSize.x * ((float)currentIssueNum / (float)totalIssueNum);
            }

            // Centering the bar at -base/2 + width/2 keeps its left edge fixed. A base of 600 with
            // 3 of 10 gives a width of 180 at x = -300 + 90 = -210.
            float dispPositionX = -(baseSize.x / 2f) + (dispMaxSizeX / 2f);

            this.imgIssueNumGage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(dispMaxSizeX, baseSize.y);
            this.imgIssueNumGage.transform.localPosition = new Vector2(dispPositionX, this.imgIssueNumGage.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Uses the same bar logic for the check count against its limit. A count of 0 hides the bar
    /// and reaching the limit fills it; 2 of 5 on a 500-wide base gives a width of 200 at x = -150.
    /// </summary>
    public void dispCheckGage(int limitCheckCount, int currentCheckCount)
    {
        if (currentCheckCount <= 0)
        {
            this.imgCheckGage.gameObject.SetActive(false);
        }
        else
        {
            this.imgCheckGage.gameObject.SetActive(true);

            Vector2 baseSize = this.imgCheckGageBase.gameObject.GetComponent<RectTransform>().sizeDelta;

            float dispMaxSizeX = 0f;
            if (currentCheckCount >= limitCheckCount)
            {
                dispMaxSizeX = baseSize.x;
            }
            else
            {
                dispMaxSizeX = baseSize.x * ((float)currentCheckCount / (float)limitCheckCount);
            }

            float dispPositionX = -(baseSize.x / 2f) + (dispMaxSizeX / 2f);

            this.imgCheckGage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(dispMaxSizeX, baseSize.y);
            this.imgCheckGage.transform.localPosition = new Vector2(dispPositionX, this.imgCheckGage.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Hides all three markers, then shows one per sub-question. A count of 0 shows none, and
    /// counts above three still show three.
    /// </summary>
    public void dispIssueSubNum(int issueSubCount)
    {
        this.imgIssueSubNum1.gameObject.SetActive(false);
        this.imgIssueSubNum2.gameObject.SetActive(false);
        this.imgIssueSubNum3.gameObject.SetActive(false);

        if (issueSubCount >= 1)
        {
            this.imgIssueSubNum1.gameObject.SetActive(true);
        }

        if (issueSubCount >= 2)
        {
            this.imgIssueSubNum2.gameObject.SetActive(true);
        }

        if (issueSubCount >= 3)
        {
            this.imgIssueSubNum3.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets all three markers to the theme's dim color and highlights the one for the current
    /// index; an index outside 0 to 2 leaves all of them dim.
    /// </summary>
    private void setFocusIssueSubNum(int currentIssueSubIdx)
    {
        Color focusColor = _localData.mSystemEntity.ScreenMode == 0 ? new Color(0f, 0f, 0f) : new Color(1f, 1f, 1f);
        Color normalColor = _localData.mSystemEntity.ScreenMode == 0 ? new Color(0.75f, 0.75f, 0.75f) : new Color(0.25f, 0.25f, 0.25f);

        this.imgIssueSubNum1.color = normalColor;
        this.imgIssueSubNum2.color = normalColor;
        this.imgIssueSubNum3.color = normalColor;

        switch (currentIssueSubIdx)
        {
            case 0:
                this.imgIssueSubNum1.color = focusColor;
                break;
            case 1:
                this.imgIssueSubNum2.color = focusColor;
                break;
            case 2:
                this.imgIssueSubNum3.color = focusColor;
                break;
        }
    }

    /// <summary>
    /// Takes the first image row matching the four keys and loads its sprite from Resources under
    /// Images/IssueImage. It returns null when no row matches, and Resources.Load also gives null
    /// when no asset has that name.
    /// </summary>
    private Sprite getIssueImageSprite(int imageType , int imageTypeSub, int imageNo, int imageSubNo)
    {
        Sprite retSprt = null;
        List<MIssueImageEntity> lstMIssueImage = this._mIssueImageAccs.selectData(MIssueImageAccess.SELECT_PATERN.M_ISSUE_IMAGE_SELECT_BY_KEY,
                                                                                   imageType, imageTypeSub, imageNo, imageSubNo);

        if(lstMIssueImage.Count > 0)
        {
            //Resources.Load()は"Assets/Resources/"は入力しない
            string path = "Images/IssueImage/";
            string imgNm = lstMIssueImage[0].ImageNm;
            retSprt = Resources.Load<Sprite>(path + imgNm);
        }

        return retSprt;
    }

    /// <summary>
    /// Same lookup as getIssueImageSprite, but it loads group pictures from the BigIssue subfolder.
    /// </summary>
    private Sprite getBigIssueImageSprite(int imageType, int imageTypeSub, int imageNo, int imageSubNo)
    {
        Sprite retSprt = null;
        List<MIssueImageEntity> lstMIssueImage = this._mIssueImageAccs.selectData(MIssueImageAccess.SELECT_PATERN.M_ISSUE_IMAGE_SELECT_BY_KEY,
                                                                                    imageType, imageTypeSub, imageNo, imageSubNo);

        if (lstMIssueImage.Count > 0)
        {
            //Resources.Load()は"Assets/Resources/"は入力しない
            string path = "Images/IssueImage/BigIssue/";
            string imgNm = lstMIssueImage[0].ImageNm;
            retSprt = Resources.Load<Sprite>(path + imgNm);
        }

        return retSprt;
    }

    /// <summary>
    /// Sets the count to 3, makes the gauge empty and fully visible, shows "3", and starts the
    /// first fill cycle.
    /// </summary>
    public void startCountDown()
    {
        SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_60);
        this._currentCountDownNum = 3;
        this.imgCountDownGage.fillAmount = 0f;
        this.imgCountDownGage.GetComponent<CanvasGroup>().alpha = 1f;
        this.imgCountDownGage.gameObject.SetActive(true);
        this.txtCountDownNum.text = this._currentCountDownNum.ToString();
        this.countDown();
    }

    /// <summary>
    /// One cycle fills the gauge over 0.85 s, then plays "se_count" and shows the lowered number.
    /// After 0.1 s it either waits 0.05 s and repeats, or ends at 0. Three cycles take about 3 ×
    /// 0.95 + 2 × 0.05 = 2.95 s.
    /// </summary>
    private void countDown()
    {
        float dispDuration = 0.85f;
        this.imgCountDownGage.fillAmount = 0f;

        this.imgCountDownGage.DOFillAmount(1f, dispDuration).SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_count");
            this._currentCountDownNum--;
            this.txtCountDownNum.text = this._currentCountDownNum.ToString();

            DOVirtual.DelayedCall(0.1f, () =>
            {
                if (_currentCountDownNum > 0)
                {
                    DOVirtual.DelayedCall(0.05f, () =>
                    {
                        countDown();
                    });
                }
                else
                {
                    countDownAfter();
                }
            });
        });
    }

    /// <summary>
    /// Fades the gauge out over 0.45 s, then drops to 30 fps and hides it. It then updates the
    /// question counter and calls dispIssue, which raises the frame rate again.
    /// </summary>
    private void countDownAfter()
    {
        this.txtCountDownNum.text = this._currentCountDownNum.ToString();
        CanvasGroup canvasGrp = this.imgCountDownGage.GetComponent<CanvasGroup>();

        DOTween.To(() => canvasGrp.alpha,
              alpha => canvasGrp.alpha = alpha,
             0f, 0.45f).
             OnComplete(() =>
              {
                  SingletonMonoBehaviour<CommonUtil>.Instance.changeAppFPS(CommonUtil.APP_FPS.FPS_30);
                  this.imgCountDownGage.gameObject.SetActive(false);
                  this.dispIssueNum();
                  this.dispIssue();
              });
    }

    /// <summary>
    /// Fades the regular question panel over 0.2 s, then after 0.1 s hands control back through
    /// issueFadeOutAfter; dispIssue later restores the alpha.
    /// </summary>
    public void fadeOutIssue()
    {
        CanvasGroup canvasGrp = this.objIssue.GetComponent<CanvasGroup>();
        float fadeOutDuration = 0.2f;

        DOTween.To(() => canvasGrp.alpha,
                      alpha => canvasGrp.alpha = alpha,
                  0f, fadeOutDuration).SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            DOVirtual.DelayedCall(0.1f,
                () =>
                {
                    this._mainSceneMngr.issueFadeOutAfter();
                });
        });
    }

    /// <summary>
    /// Same fade for the whole group panel, shared text included.
    /// </summary>
    public void fadeOutBigIssueAll()
    {
        CanvasGroup canvasGrp = this.objBigIssue.GetComponent<CanvasGroup>();
        float fadeOutDuration = 0.2f;

        DOTween.To(() => canvasGrp.alpha,
                      alpha => canvasGrp.alpha = alpha,
                  0f, fadeOutDuration).SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            DOVirtual.DelayedCall(0.1f,
                () =>
                {
                    this._mainSceneMngr.issueFadeOutAfter();
                });
        });
    }

    /// <summary>
    /// Fades only the sub-question text, leaving the group's shared text on screen for the next
    /// sub-question.
    /// </summary>
    public void fadeOutBigIssue()
    {
        CanvasGroup canvasGrp = this.txtIssueB.GetComponent<CanvasGroup>();
        float fadeOutDuration = 0.2f;

        DOTween.To(() => canvasGrp.alpha,
                      alpha => canvasGrp.alpha = alpha,
                  0f, fadeOutDuration).SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            DOVirtual.DelayedCall(0.1f,
                () =>
                {
                    this._mainSceneMngr.issueFadeOutAfter();
                });
        });
    }

    /// <summary>
    /// moshiNo 0 shows the category name from the first matching row, or "-" when there is none.
    /// Any other value, negative included, shows a label built around moshiNo.
    /// </summary>
    public void dispCategory(int moshiNo, int category)
    {
        if (moshiNo == 0)
        {
            List<MCategoryEntity> lstMCategory = this._mCategoryAccs.selectData(MCategoryAccess.SELECT_PATERN.M_CATEGORY_SELECT_BY_KEY, category);
            if (lstMCategory.Count > 0)
            {
                this.txtCategory.text = lstMCategory[0].CategoryNm;
            }
            else
            {
                this.txtCategory.text = "-";
            }
        }
        else
        {
            this.txtCategory.text = "-第" + moshiNo + "回 模試-";
        }
    }

    /// <summary>
    /// Unlike dispCategory, this tests moshiNo &lt;= 0, so a negative number gives the category
    /// form here.
    /// </summary>
    public void dispIssueNumDetail(int moshiNo, int categoryNo, int issueNo)
    {
        string detailInfo = string.Empty;
        if (moshiNo <= 0)
        {
            detailInfo = "カテゴリ:" + categoryNo + " 問題No:" + issueNo;
        }
        else
        {
            detailInfo = "模試No:" + moshiNo + " 問題No:" + issueNo;
        }

        this.txtIssueNumDetail.text = detailInfo;
    }

    /// <summary>
    /// Looks up the object named "TxtDebug" on every call and shows the current issue's
    /// LastTimeResult1 after a label, so that object must exist in the scene.
    /// </summary>
    public void debugDisp()
    {
        TextMeshProUGUI txtDebug = GameObject.Find("TxtDebug").GetComponent<TextMeshProUGUI>();
        txtDebug.text = "前回の結果:" + this._localData.lstMIssue[this._localData.currentIssueIdx].LastTimeResult1;
    }
}
