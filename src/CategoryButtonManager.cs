/*
 * Drives one category button. It loads that category's questions, counts the last-time correct and
 * incorrect answers, and from those counts picks the star sprite and sizes two progress bars, then
 * fills the number and name labels. init runs these steps on Start. The count fields filled first
 * are read by the later steps, so setCategoryIssueData must run before setStar and dispGage.
 * Category 99 also gets a lock state and tint from content data. Tapping plays a sound and asks
 * the title scene manager to start this category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CategoryButtonManager : MonoBehaviour {

	List<MIssueEntity> _lstMIssue;													///< リスト：Issue

	int _issueCount;																///< 問題数
	int _correctCount;																///< 正解数
	int _incorrectCount;															///< 不正解数

	[SerializeField] TextMeshProUGUI txtCateroryNm;									///< 分野テキスト
	[SerializeField] TextMeshProUGUI txtCateroryNo;									///< 分野Noテキスト

	[SerializeField] Image imgStar;													///< 分野クリアＢＡＤＧＥ
	[SerializeField] Image imgGageBase;												///< ゲージ背景
	[SerializeField] Image imgGageIncorrect;										///< ゲージ：不正解数
	[SerializeField] Image imgGageCorrect;											///< ゲージ：正解数

	/// <summary>
	/// Set per button in the inspector; it selects which questions, star and labels this button
	/// shows, and 99 marks the applied category.
	/// </summary>
	[SerializeField] int categoryNo;												///< 分野No

	[SerializeField] Sprite sprtBlackStar;											///< 星画像：ブラック
	[SerializeField] Sprite sprtSilverStar;											///< 星画像：シルバー
	[SerializeField] Sprite sprtGoldStar;											///< 星画像：ゴールド

	GameObject objLock;																///< 危険予測のロック画像

	/// <summary>
	/// 星の獲得ランク列挙
	/// </summary>
	enum STAR {
		NONE = 0,																	///> 星取得なし
		SILVER = 1,																	///> 星１つ取得
		GOLD = 2																	///> 星２つ取得
	}

	void Start () {
		init ();
	}

	void Update () {
	}

	/// <summary>
	/// ボタン初期化
	/// </summary>
	public void init(){
		setCategoryIssueData ();			// 分野授業のIssueを取得（現在表示用）
		setStar ();							// スターのランクをセット
		dispGage ();						// ゲージのセット
		setCategoryButtonText ();			// カテゴリテキストのセット

		// Only category 99 has a lock, and its open state comes from content data rather than from
		// question results.
		if (this.categoryNo == 99) {
			caseControlBigIssue ();
		}
	}

	/// <summary>
	/// 分野授業のIssueを取得（現在表示用）
	/// </summary>
	void setCategoryIssueData(){

		MIssueAccess mIssueAccess = new MIssueAccess();
		// The size of this list is the total that both the gauge and the star rank divide by.
		this._lstMIssue = mIssueAccess.selectDataByCategory (this.categoryNo, -1);

		this._issueCount = this._lstMIssue.Count;

		this._correctCount = 0;
		this._incorrectCount = 0;

		// LastTimeResult1 of 1 counts as correct and 2 as incorrect; any other value counts toward
		// neither, so such questions stay unanswered for the gauge and the star rank.
		for (var i = 0; i < this._lstMIssue.Count; i++) {
			if (this._lstMIssue [i].LastTimeResult1 == 1) {
				this._correctCount++;
			} else if (this._lstMIssue [i].LastTimeResult1 == 2) {
				this._incorrectCount++;
			}
		}
	}

	/// <summary>
	/// ゲージの表示
	/// </summary>
	void dispGage(){
		Vector2 baseImageSize = imgGageBase.GetComponent<RectTransform> ().sizeDelta;

		float selectWidth = 0;
		float incorrectWidth = 0;

		float selectPositionX = 0;
		float incorrectPositionX = 0;

		// Example: base width 200 with 6 of 10 correct gives width 120 and centre -100 + 60 = -40,
		// so the bar starts at the base's left end.
		selectWidth = baseImageSize.x * ((float)this._correctCount / (float)this._issueCount);						// 正解、不正解問題の幅
		selectPositionX = -(baseImageSize.x / 2) + selectWidth / 2;													// 正解率の位置を出す

		imgGageCorrect.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (selectWidth, 5);			// 正解ゲージの幅をセット
		imgGageCorrect.gameObject.transform.localPosition = new Vector2(selectPositionX, 0);						// 正解ゲージの位置セット

		// The incorrect bar covers the correct plus incorrect share from the same left end, so 6
		// correct and 2 incorrect of 10 make it 160 wide, 40 beyond the correct bar; with no
		// incorrect answers it is hidden.
		if (this._incorrectCount > 0) {
			incorrectWidth = baseImageSize.x * (((float)this._correctCount + (float)this._incorrectCount) / this._issueCount);
			incorrectPositionX = -(baseImageSize.x / 2) + incorrectWidth / 2;

			imgGageIncorrect.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (incorrectWidth, 5);
			imgGageIncorrect.gameObject.transform.localPosition = new Vector2(incorrectPositionX, 0);
		} else {
			imgGageIncorrect.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// 星獲得判定
	/// </summary>
	void setStar(){
		switch (getStarRank (this._issueCount, this._correctCount, this._incorrectCount)){
			case STAR.NONE:
				imgStar.sprite = sprtBlackStar;
				break;
			case STAR.SILVER:
				imgStar.sprite = sprtSilverStar;
				break;
			case STAR.GOLD:
				imgStar.sprite = sprtGoldStar;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 分野の星判定
	/// </summary>
	STAR getStarRank(int issueTotalCount, int correctCount, int incorrectCount){
		STAR resultRank = STAR.NONE;
		// Every question needs a counted result before any star is given, and the ratio below
		// divides correct answers by the total, not by the answered count.
		int issueCount = correctCount + incorrectCount;

		if (issueCount < issueTotalCount) {				// 問題着手がそもそも規定より下ならNone
			resultRank = STAR.NONE;
		} else {												// 着手済みなら
			// Example with all 10 questions answered: 10 correct gives 1.0 and GOLD, 9 correct
			// gives 0.9 and SILVER, 8 correct gives 0.8 and NONE.
			float rank = (float)correctCount / (float)issueTotalCount;

			if(rank < 0.9f){
				resultRank = STAR.NONE;
			} else if(rank >= 0.9f && rank < 1.0f) {
				resultRank = STAR.SILVER;
			} else {
				resultRank = STAR.GOLD;
			}
		}

		return resultRank;
	}

	/// <summary>
	/// カテゴリボタンテキストのセット
	/// </summary>
	void setCategoryButtonText() {
		MCategoryAccess mCategoryAccess = new MCategoryAccess ();

		List<MCategoryEntity> lstMCategory = mCategoryAccess.selectData (MCategoryAccess.SELECT_PATERN.M_CATEGORY_SELECT_BY_KEY, this.categoryNo);

		if(lstMCategory.Count > 0) {
			if (lstMCategory [0].CategoryNo != 99) {
				// Single-digit numbers are padded to two characters, so 5 shows as "05" and 12 as
				// "12".
				this.txtCateroryNo.text = lstMCategory [0].CategoryNo.ToString().Length == 1 ? "0"+lstMCategory[0].CategoryNo.ToString() : lstMCategory[0].CategoryNo.ToString();	
			} else {
				this.txtCateroryNo.text = "危";
			}

			this.txtCateroryNm.text = lstMCategory[0].CategoryNm;
		} else {
			Debug.Log("カテゴリ名がみっかりませんでした");
		}
	}

	/// <summary>
	/// 応用授業のケース
	/// </summary>
	void caseControlBigIssue() {

		// Finds the lock object by name in the scene on the first call, while it is still active
		// (Find skips inactive objects), and keeps it for later redraws. If no object named
		// ImgBigIssueLock exists, the SetActive calls below throw.
		if (objLock == null) objLock = GameObject.Find ("ImgBigIssueLock");

		MContentAccess mContentAccess = new MContentAccess ();
		List<MContentEntity> lstMContent = mContentAccess.selectData (MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.CATEGORY_BIG_ISSUE);

		// IsOpen of 1 hides the lock and uses the bright tint; any other value shows the lock and
		// greys the button. With no content row, the lock and colour stay as they were.
		if (lstMContent.Count > 0) {
			if (lstMContent[0].IsOpen == 1) {
				objLock.SetActive (false);
				this.gameObject.GetComponent<Image> ().color = new Color(0.18f, 0.84f, 1f);
			} else {
				objLock.SetActive (true);
				this.gameObject.GetComponent<Image> ().color = new Color(0.2f, 0.2f, 0.2f);
			}
		}
	}
		
	// タップ時
	public void tapThis(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

		TitleSceneManager titleSceneMngr = GameObject.Find ("ObjTitleManager").GetComponent<TitleSceneManager> ();
		if (titleSceneMngr != null) {
			titleSceneMngr.startCategoryIssue (this.categoryNo);
		}
	}

}
