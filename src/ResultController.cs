/*
 * Drives the result panel of the main scene. For mock tests (MOSHI), Start first builds one label
 * per question, with applied questions (category 99) shown as blocks of sub-question labels.
 * dispResult later shows the panel, appends a mark to each label, counts the score up and then
 * stamps pass or fail. For other tests the panel shows the correct count, a check button when
 * wrong unchecked questions remain, and a randomly drawn promotion banner whose app tapToStore
 * reuses. Question data comes from LocalData on the main manager object, fetched in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ResultController : MonoBehaviour {
	/// <summary>
	/// Awake reads MainSceneManager, LocalData and DataController from this object.
	/// </summary>
	[SerializeField] GameObject objMainMngr;                                                            ///< メインマネージャー

	[SerializeField] TextMeshProUGUI txtCorrectCount;                                                   ///< 正解数テキスト

	MainSceneManager _mainSceneMngr;                                                                    ///< メインシーンマネージャー
	LocalData _localData;                                                                               ///< ローカルデータ
	DataController _dataCtrl;																			///< データコントローラー

	[SerializeField] Button btnResultCheck;																///< 結果チェックボタン
	[SerializeField] Button btnCrispBigBanner;                                                          ///< クリスピーのバナー（大）
	[SerializeField] Image imgResult;                                                                   ///< リザルトの画像　＝＞　合格、不合格

	[SerializeField] GameObject objResultButtonA;                                                       ///< 結果ボタンA
	[SerializeField] GameObject objResultButtonB;                                                       ///< 結果ボタンB

	[SerializeField] Sprite sprtCrispBigBanner_BP;                                                      ///< クリスピーのバナー（大）BP
	[SerializeField] Sprite sprtCrispBigBanner_PG;                                                      ///< クリスピーのバナー（大）PG
	[SerializeField] Sprite sprtCrispBigBanner_IGC;                                                     ///< クリスピーのバナー（大）IGC

	[SerializeField] GameObject objResultNormal;                                                        ///< 結果：通常
	[SerializeField] GameObject objResultMoshi;                                                         ///< 結果：模試
	[SerializeField] TextMeshProUGUI txtMoshiScore;                                                     ///< 模試得点
	/// <summary>
	/// One label per regular question, filled in question order.
	/// </summary>
	[SerializeField] TextMeshProUGUI[] txtMoshiResult;                                                  ///< 出題結果：模試
	/// <summary>
	/// Element 0 holds the applied question's number and each later element holds one sub-question;
	/// the five arrays serve the first five applied questions in order.
	/// </summary>
	[SerializeField] TextMeshProUGUI[] txtMoshiResultBig01;                                             ///< 応用結果
	[SerializeField] TextMeshProUGUI[] txtMoshiResultBig02;                                             ///< 応用結果
	[SerializeField] TextMeshProUGUI[] txtMoshiResultBig03;                                             ///< 応用結果
	[SerializeField] TextMeshProUGUI[] txtMoshiResultBig04;                                             ///< 応用結果
	[SerializeField] TextMeshProUGUI[] txtMoshiResultBig05;                                             ///< 応用結果

	[SerializeField] Sprite sprtResultGokaku;                                                           ///< リザルト画像：合格
	[SerializeField] Sprite sprtResultFugokaku;                                                         ///< リザルト画像：不合格

	GlobalData.CRISP_BIG_BANNER _crispBigBanner;                                                        ///< クリスピーのバナー（大）

	int _currentDispScore;																				///< 現在の得点
	/// <summary>
	/// Target of the score count-up, set by startScoreIncrement.
	/// </summary>
	int _toDispScore;																					///< 表示する得点

	void Awake() {
		_mainSceneMngr = objMainMngr.GetComponent<MainSceneManager>();
		_localData = objMainMngr.GetComponent<LocalData>();
		_dataCtrl = objMainMngr.GetComponent<DataController>();
	}

	void Start() {
		// The banner and the pass or fail stamp stay hidden until results are shown, in either
		// mode.
		btnCrispBigBanner.gameObject.SetActive(false);
		imgResult.gameObject.SetActive(false);

		// 模試：模試複数データ回登録
		if (SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.MOSHI) {
			initResultMoshiContent();
		}

	}

	void Update() {
	}

	/// <summary>
	/// 模試用リザルト画面の初期化
	/// </summary>
	public void initResultMoshiContent() {
		// All labels are hidden first so that only slots that receive a question are shown.
		for (var i = 0; i < txtMoshiResult.Length; i++) {
			txtMoshiResult[i].gameObject.SetActive(false);
		}

		for (var i = 0; i < txtMoshiResultBig01.Length; i++) {
			txtMoshiResultBig01[i].gameObject.SetActive(false);
		}

		for (var i = 0; i < txtMoshiResultBig02.Length; i++) {
			txtMoshiResultBig02[i].gameObject.SetActive(false);
		}

		for (var i = 0; i < txtMoshiResultBig03.Length; i++) {
			txtMoshiResultBig03[i].gameObject.SetActive(false);
		}

		for (var i = 0; i < txtMoshiResultBig04.Length; i++) {
			txtMoshiResultBig04[i].gameObject.SetActive(false);
		}

		for (var i = 0; i < txtMoshiResultBig05.Length; i++) {
			txtMoshiResultBig05[i].gameObject.SetActive(false);
		}

		int normalIdx = 0;
		int bigIssueIdx = 0;

		// normalIdx counts regular questions and picks the next txtMoshiResult slot, so that array
		// needs at least as many entries as there are non-99 questions in lstMIssue.
		for (var i = 0; i < _localData.lstMIssue.Count; i++) {
			// カテゴリIssue
			if (_localData.lstMIssue[i].IssueCategory != 99) {
				txtMoshiResult[normalIdx].gameObject.SetActive(true);
				// Numbers are padded to two digits, so question 7 shows as 【07】.
				txtMoshiResult[normalIdx].text = "【" + (_localData.lstMIssue[i].IssueNo.ToString().Length <= 1 ? "0" + _localData.lstMIssue[i].IssueNo.ToString() : _localData.lstMIssue[i].IssueNo.ToString()) + "】";

				normalIdx++;
			}
			// 応用Issue
			else {
				bool areaIsFull = false;
				int subIdx = 0;
				// lstMIssueSub is indexed by the number of applied questions seen so far, so it
				// needs one sub-question list per applied question, in the same order as
				// lstMIssue.
				var lstIssueSub = _localData.lstMIssueSub[bigIssueIdx];

				TextMeshProUGUI[] txtMoshiResultBig = null;

				// Only five applied blocks exist. A sixth applied question gets null here and is
				// skipped, but bigIssueIdx still advances.
				switch(bigIssueIdx) {
					case 0:
						txtMoshiResultBig = txtMoshiResultBig01;
						break;
					case 1:
						txtMoshiResultBig = txtMoshiResultBig02;
						break;
					case 2:
						txtMoshiResultBig = txtMoshiResultBig03;
						break;
					case 3:
						txtMoshiResultBig = txtMoshiResultBig04;
						break;
					case 4:
						txtMoshiResultBig = txtMoshiResultBig05;
						break;
					default :
						break;
				}

				if (txtMoshiResultBig != null) {
					txtMoshiResultBig[0].gameObject.SetActive(true);
					txtMoshiResultBig[0].text = "【" + (_localData.lstMIssue[i].IssueNo.ToString().Length <= 1 ? "0" + _localData.lstMIssue[i].IssueNo.ToString() : _localData.lstMIssue[i].IssueNo.ToString()) + "】";

					// Each sub-question gets one label, once, until the labels run out; an empty
					// list writes none.
					while (!areaIsFull) {
						for (var j = 0; j < lstIssueSub.Count; j++) {
							txtMoshiResultBig[subIdx+1].gameObject.SetActive(true);
							// Each sub number gets a full-width space and a 0 before it and a
							// period after it, so sub-question 3 shows as 03.
							txtMoshiResultBig[subIdx+1].text = "　0" + lstIssueSub[j].IssueSubNo.ToString() + ".";

							subIdx++;

							// The array length bounds the sub-questions: length 4 holds the header
							// and three sub labels, so a fourth sub-question is dropped.
							if (subIdx + 1 >= txtMoshiResultBig.Length) {
								break;
							}
						}
						areaIsFull = true;
					}
				}

				bigIssueIdx++;
			}
		}
	}

	/// <summary>
	/// 結果表示
	/// </summary>
	public void dispResult() {

		// Moves the panel to the centre of its parent before filling it.
		this.gameObject.SetActive(true);
		this.gameObject.transform.localPosition = new Vector2(0f, 0f);
		// Example: 10 answered with 7 correct gives 10問中 7問正解.
		this.txtCorrectCount.text = _localData.answerCount + "問中 " + _localData.currentCorrectCount + "問正解";

		dispResultObject(SingletonMonoBehaviour<GlobalData>.Instance.mondaiType == GlobalData.MONDAI_TYPE.MOSHI);
	}

	/// <summary>
	/// 結果表示：模試
	/// </summary>
	public void dispMoshiIssueResult() {
		// Appends one mark per question to the labels that initResultMoshiContent built, walking
		// lstMIssue and lstMIssueSub in the same order. Those labels must already hold their
		// numbers, and each call appends another mark.
		int normalIdx = 0;
		int bigIssueIdx = 0;
		string dispText = string.Empty;

		for (var i = 0; i < _localData.lstMIssue.Count; i++) {
			// カテゴリIssue
			if (_localData.lstMIssue[i].IssueCategory != 99) {
				// CurrentResult 0 shows ―, 1 shows 〇 and 2 shows ×; for any other value dispText
				// keeps the previous question's mark.
				switch (_localData.lstMIssue[i].CurrentResult) {
					case 0:
						dispText = "―";
						break;
					case 1:
						dispText = "〇";
						break;
					case 2:
						dispText = "×";
						break;
				}

				txtMoshiResult[normalIdx].text += dispText;

				normalIdx++;
			}
			// 応用Issue
			else {
				bool areaIsFull = false;
				int subIdx = 0;
				var lstIssueSub = _localData.lstMIssueSub[bigIssueIdx];

				TextMeshProUGUI[] txtMoshiResultBig = null;

				switch(bigIssueIdx) {
					case 0:
						txtMoshiResultBig = txtMoshiResultBig01;
						break;
					case 1:
						txtMoshiResultBig = txtMoshiResultBig02;
						break;
					case 2:
						txtMoshiResultBig = txtMoshiResultBig03;
						break;
					case 3:
						txtMoshiResultBig = txtMoshiResultBig04;
						break;
					case 4:
						txtMoshiResultBig = txtMoshiResultBig05;
						break;
					default :
						break;
				}

				// Header element 0 gets no mark; marks start at element 1 under the same length
				// limit as the labels.
				if (txtMoshiResultBig != null) {
					while (!areaIsFull) {
						for (var j = 0; j < lstIssueSub.Count; j++) {
							switch (lstIssueSub[j].CurrentResult) {
								case 0:
									dispText = "―";
									break;
								case 1:
									dispText = "〇";
									break;
								case 2:
									dispText = "×";
									break;
								default :
									break;
							}

							txtMoshiResultBig[subIdx+1].text += dispText;

							subIdx++;

							if (subIdx + 1 >= txtMoshiResultBig.Length) {
								break;
							}
						}
						areaIsFull = true;
					}
				}

				bigIssueIdx++;
			}
		}
	}

	/// <summary>
	/// Both panels are hidden first so that only one is active afterwards.
	/// </summary>
	void dispResultObject(bool isMoshi) {
		objResultNormal.SetActive(false);
		objResultMoshi.SetActive(false);

		if (!isMoshi) {
			objResultNormal.SetActive(true);

			checkToDispAllCheckButton(); // 一括チェックボタンの表示判定
			setCrispBigBanner(); // クリスピーのバナーをセット
		}
		else {
			this.btnResultCheck.gameObject.SetActive(false);

			dispMoshiIssueResult();

			objResultMoshi.SetActive(true);

			// ButtonB stays hidden during the score count-up; dispScoreAfter shows it again
			// together with the stamp.
			objResultButtonB.SetActive(false);

			startScoreIncrement(_localData.score);
		}
	}

	/// <summary>
	/// 結果非表示
	/// </summary>
	public void hiddenResult() {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 一括チェックボタン表示判定
	/// </summary>
	void checkToDispAllCheckButton() {
		bool hit = false;

		for (var i = 0; i < _localData.lstMIssue.Count; i++) {
			// The button appears only if at least one question was answered wrong (CurrentResult
			// 2) and is still unchecked (IsCheck 0).
			if (_localData.lstMIssue [i].CurrentResult == 2 && _localData.lstMIssue [i].IsCheck == 0) {
				hit = true;
				break;
			}
		}

		this.btnResultCheck.gameObject.SetActive(hit);
	}

	/// <summary>
	/// クリスピーのバナーをセット
	/// </summary>
	void setCrispBigBanner() {
		// The drawn banner is kept in _crispBigBanner so tapToStore opens the store of the app
		// shown. A value outside the three cases keeps the button's current sprite but still shows
		// the button.
		_crispBigBanner = _dataCtrl.lotCrispBigBanner();

		switch(_crispBigBanner) {
			case GlobalData.CRISP_BIG_BANNER.BONUS_PEKA:
				this.btnCrispBigBanner.image.sprite = sprtCrispBigBanner_BP;
				break;
			case GlobalData.CRISP_BIG_BANNER.PLUS_GOD:
				this.btnCrispBigBanner.image.sprite = sprtCrispBigBanner_PG;
				break;
			case GlobalData.CRISP_BIG_BANNER.ICHI_GAME_COMBO:
				this.btnCrispBigBanner.image.sprite = sprtCrispBigBanner_IGC;
				break;
		}

		this.btnCrispBigBanner.gameObject.SetActive(true);
	}

	/// <summary>
	/// 結果チェックボタン非表示
	/// </summary>
	public void hiddenResultCheckButton() {
		this.btnResultCheck.gameObject.SetActive(false);
	}

	/// <summary>
	/// クリスピーのストアへ
	/// </summary>
	public void tapToStore() {
		// Any other banner value opens nothing.
		switch(_crispBigBanner) {
			case GlobalData.CRISP_BIG_BANNER.BONUS_PEKA:
				SingletonMonoBehaviour<CommonUtil>.Instance.toStore(CommonUtil.CRISP_APP.BONUS_PEKA);
				break;
			case GlobalData.CRISP_BIG_BANNER.PLUS_GOD:
				SingletonMonoBehaviour<CommonUtil>.Instance.toStore(CommonUtil.CRISP_APP.PLUS_GOD);
				break;
			case GlobalData.CRISP_BIG_BANNER.ICHI_GAME_COMBO:
				SingletonMonoBehaviour<CommonUtil>.Instance.toStore(CommonUtil.CRISP_APP.ICHI_GAME_COMBO);
				break;
		}
	}

	// スコアインクリメント開始
	public void startScoreIncrement(int toDispScore) {
		this._toDispScore = toDispScore;
		// Counting starts from 0 whatever the label showed before.
		scoreIncrement(0);
	}

	// スコアインクリメント
	void scoreIncrement(int val) {
		dispScore(val);
		// Adds 1 point every 0.025 s regardless of time scale, so a score of 80 takes 80 steps,
		// about 2 s; a target of 0 or less shows 0 and goes straight to dispScoreAfter.
		if (this._currentDispScore < this._toDispScore) {
			DOVirtual.DelayedCall (0.025f, () => {
				scoreIncrement (val + 1);
			}, true);
		} else {
			dispScoreAfter();
		}
	}

	// スコア表示
	void dispScore(int score) {
		this.txtMoshiScore.text = score + "点";
		this._currentDispScore = score;
	}

	// スコア表示後
	void dispScoreAfter() {
		// After a 1 s pause the stamp appears and ButtonB returns.
		DOVirtual.DelayedCall (1f, () => {
			dispResultStamp(_localData.score);
			objResultButtonB.SetActive(true);
		}, true);
	}

	// リザルトのスタンプ表示
	void dispResultStamp(int score){
		// The pass threshold is 90: a score of 90 shows the pass stamp and 89 shows the fail
		// stamp.
		if (score < 90) {
			this.imgResult.sprite = this.sprtResultFugokaku;
		} else {
			this.imgResult.sprite = this.sprtResultGokaku;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_dodon");

		this.imgResult.gameObject.SetActive(true);
	}
}
