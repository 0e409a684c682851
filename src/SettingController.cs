/*
 * Drives the title scene's settings panel. disp loads the stored system row and all content rows
 * into the "After" fields, paints every control from them and shows the panel. Each handler edits
 * only those After values and repaints, so nothing is written until settingCommit saves the system
 * fields and three content statuses and then reloads. close compares the After values with a fresh
 * query and, unless forced, shows the not-applied popup instead of hiding when any differ. The
 * dark-mode and button-design controls also depend on unlock checks from the title scene manager
 * and the content store.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingController : MonoBehaviour {

	//タイトルシーンのマネージャー
	[SerializeField]
	private GameObject objTitleMngr;
	//共通ポップアップ
	[SerializeField]
	private GameObject pnlPopUp;

	//----設定-----------------

	//設定値適用前については都度マスタから取得し、内容に変更があった場合にのみDB更新するようにしておく

	//振動
	[SerializeField]
	Button btnSettingVibe;

	//次回出題
	[SerializeField]
	Button btnSettingNextMode;

	//画面モード
	[SerializeField]
	Button btnSettingScreenMode;

	//出題数
	[SerializeField]
	Button btnSettingIssueSpeed;


	//偏差の文字サイズ
	[SerializeField]
	Button btnSettingFontSizeS;
	[SerializeField]
	Button btnSettingFontSizeM;
	[SerializeField]
	Button btnSettingFontSizeL;

	//各設定ボタンの状態画像
	[SerializeField]
	Sprite sprtButtonOn;
	[SerializeField]
	Sprite sprtButtonOff;
	/// <summary>
	/// Used only on the issue-speed button: this sprite for content status 1 and sprtButtonOnAll
	/// for status 2.
	/// </summary>
	[SerializeField]
	Sprite sprtButtonOnType;
	[SerializeField]
	Sprite sprtButtonOnAll;


	//偏差ボタン外見
	[SerializeField]
	private GameObject objSettingDarkMode;
	[SerializeField]
	private GameObject imgDarkModeLock;

	//偏差ボタンデザイン
	[SerializeField]
	private GameObject objSettingButtonDesign;
	[SerializeField]
	private Button btnSettingButtonDesignA;
	[SerializeField]
	private Button btnSettingButtonDesignB;
	/// <summary>
	/// setButtonDesignCursol moves this onto design A's position for values up to 1, and onto
	/// design B's position for anything larger.
	/// </summary>
	[SerializeField]
	private Image imgButtonDesignCursol;		//よく選ぶボタンデザインの下にだすマーク


	//タイトルシーンのマネージャーコンポーネント
	private TitleSceneManager _titleSceneMngrComponent;
	//ポップアップコントローラー
	private PopUpController _popupController;
	//システムマスタアクセス
	MSystemAccess _mSystemAccs;
	//コンテンツマスタアクセス
	MContentAccess _mContentAccs;

	//システム マスタ(設定値適用後)
	MSystemEntity _mSystemEntityAfter;
	//コンテンツマスタ(設定値適用後)
	List<MContentEntity> _lstContentEntityAfter;


	//------------------------------------------------------------
	//【関数】初期化関数
	//------------------------------------------------------------
	void Awake()
	{
		// Awake caches these once, before disp or any handler runs, so both serialized objects
		// must carry the named components.
		_titleSceneMngrComponent 		= objTitleMngr.GetComponent<TitleSceneManager>();
		_popupController				= pnlPopUp.GetComponent<PopUpController>();
		_mSystemAccs					= new MSystemAccess();
		_mContentAccs					= new MContentAccess();
	}
	
	//------------------------------------------------------------
	//【関数】初期化関数
	//------------------------------------------------------------
	void Start () {}

	//------------------------------------------------------------
	//【関数】毎フレーム実行関数
	//------------------------------------------------------------
	void Update () {}

	//------------------------------------------------------------
	//【関数】定期表示関数
	//------------------------------------------------------------
	public void disp()
    {
		//背景、システム、コンテンツマスタの現在情報を保持
		setCurrentSetting();

		//初期表示(左配置)
		this.gameObject.transform.localPosition = new Vector2(0F, 0);
            
		//各コンテンツマスタの状態情報を元に設定ボタンの表示を更新する
		setButtonImage(_mSystemEntityAfter);

		//偏差値の追加ボタンを開放状態によって表示調整する
		checkToDispButtonDesign();

		//出題数変更ボタンの表示を更新する
		setIssueSpeedSettingButtonImage(getContentAfterStatus(MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE));

		//偏差値ボタンデザインカーソルの表示
		setButtonDesignCursol(getContentAfterStatus(MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN));

		// Activation comes last, after every control has been painted from the freshly loaded
		// values.
		this.gameObject.SetActive(true);
	}

	//------------------------------------------------------------
	//【関数】設定ボタン画像調整関数
	//------------------------------------------------------------
	private void setButtonImage(MSystemEntity mSysEntity)
	{
		//システムマスタから現在のステータスを判定する
		//画面モード
		btnSettingScreenMode.image.sprite 	= (mSysEntity.ScreenMode == 0) 		? sprtButtonOff : sprtButtonOn;
		//振動設定
		btnSettingVibe.image.sprite 		= (mSysEntity.VibeSetting == 0)		? sprtButtonOff : sprtButtonOn;
		//次回出題
		btnSettingNextMode.image.sprite 	= (mSysEntity.NextIssueSetting == 0)	? sprtButtonOff : sprtButtonOn;

		//画面モードについては、解放されてない場合は強制非表示とし、ボタンを触れないようにする
		if(_titleSceneMngrComponent.checkOpenDarkModeSetting()){						
			// An unlocked dark-mode row is fully opaque with its lock icon hidden. A locked one is
			// dimmed to 0.75 with the icon shown. settingDarkMode repeats the same check, so the
			// dimmed button still responds, but with a popup instead of a toggle.
			objSettingDarkMode.GetComponent<CanvasGroup>().alpha = 1.0f;
			imgDarkModeLock.SetActive(false);
		}
		else{											
			objSettingDarkMode.GetComponent<CanvasGroup>().alpha = 0.75f;
			imgDarkModeLock.SetActive(true);
		}

		//フォントサイズ
		setFontSizeSettingButtonImage(mSysEntity.FontSize);
	}

	//------------------------------------------------------------
	//【関数】フォントサイズ設定ボタン画像調整関数
	//------------------------------------------------------------
	private void setFontSizeSettingButtonImage(int enableFontSize)
	{
		// The selected size gets a blue tint. The off colour is a grey of 51/255, about 0.2 on
		// each channel.
		Color colorOn	= new Color(0.3f ,0.3f ,0.95f);
		Color colorOff 	= new Color(51/255f ,51/255f ,51/255f);

		//フォントサイズ設定については、ボタン画像の色をを用いて状態表示する
		btnSettingFontSizeS.image.color = colorOff;
		btnSettingFontSizeM.image.color = colorOff;
		btnSettingFontSizeL.image.color = colorOff;

		// All three buttons are reset to grey first, so exactly one is tinted for 1, 2 or 3 and
		// none for any other value. For example, 0 or 4 leaves every size button grey.
		switch(enableFontSize){
		case 1:
			{
				btnSettingFontSizeS.image.color = colorOn;
				break;
			}
		case 2:		
			{
				btnSettingFontSizeM.image.color = colorOn;
				break;
			}
		case 3:	
			{
				btnSettingFontSizeL.image.color = colorOn;
				break;
			}
		}		
	}

	//------------------------------------------------------------
	//【関数】出題数設定ボタン画像調整関数
	//------------------------------------------------------------
	private void setIssueSpeedSettingButtonImage(int statusVal)
	{	
		//コンテンツマスタの表示設定が、「一問ずつ表示」なら
		if( statusVal == 1){
		    btnSettingIssueSpeed.image.sprite = sprtButtonOnType;
		}
		//「全問表示」ならば
		else if( statusVal == 2){
		    btnSettingIssueSpeed.image.sprite = sprtButtonOnAll;
		}
		else{
			// Any status other than 1 or 2 clears the sprite. This includes 0, which
			// getContentAfterStatus returns when no ISSUE_DISP_TYPE row was loaded.
			btnSettingIssueSpeed.image.sprite = null;
			Debug.Log("正常なステータス値ではありませんでした");
		}
	}



	//------------------------------------------------------------
	//【関数】設定表示終了処理関数
	//------------------------------------------------------------
	public void close(bool forcibly = false)
	{
		//引数にある強制実行フラグがtrueでなければ、ポップアップ変更有無チェックを挟む
		if(! forcibly){
			//未適用の設定があることのチェック
			bool changedFlg = checkSettingChanged();

			//ポップアップを表示するスイッチを用いて表示するかを判定する
			if(changedFlg){
				// The popup replaces closing: returning here keeps the SetActive(false) below from
				// running, so the panel stays up with its After values. Passing forcibly as true
				// skips the comparison and hides the panel at once.
				_popupController.dispPopUp(PopUpController.POPUP_TYPE.SETTING_NOT_APPLIED, 0);
				return;
			}
		}
			
		//前画面（大項目一覧）を表示する
        this.gameObject.SetActive(false);
            
	} 

	/// <summary>
	/// Loads the system row with key 1 and every content row into the After fields. disp calls it
	/// on each showing and settingCommit calls it after saving, so the After fields are reassigned
	/// to whatever the store returns at that moment.
	/// </summary>
	private void setCurrentSetting()
    {
		//システムマスタ
		List<MSystemEntity> resultMSystemEntityList;
		//現在
		resultMSystemEntityList = _mSystemAccs.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1);
		if(resultMSystemEntityList.Count > 0)
        {
			//Before情報をもとに、After情報の初期値をセットする
			// The After entity is the object the query returned, so toggles mutate it directly. If
			// the query finds no row, _mSystemEntityAfter keeps its previous value (null on first
			// display) and later toggles would throw.
			_mSystemEntityAfter   = resultMSystemEntityList[0];

		}
		else
		{
			Debug.Log("データがみっかりませんでした");
		}

		//コンテンツマスタ
		//アンロック、ステータスなどを保持するため、コンテンツマスタリストを保持しておく
		_lstContentEntityAfter  	= _mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_ALL, MContentAccess.CONTENT_TYPE.NONE);

	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingVibeChange()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

		// 0 flips to 1 and any nonzero value flips to 0, so a stored 2 would become 0 on the first
		// tap. The other on/off toggles below follow the same rule.
		_mSystemEntityAfter.VibeSetting = (_mSystemEntityAfter.VibeSetting == 0) ? 1 : 0;
		// setButtonImage repaints all three on/off buttons, the dark-mode lock look and the font
		// sizes, not only the vibration button.
		setButtonImage(_mSystemEntityAfter);
	}
	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingNextMode()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

		_mSystemEntityAfter.NextIssueSetting = (_mSystemEntityAfter.NextIssueSetting == 0) ? 1 : 0;
		setButtonImage(_mSystemEntityAfter);
	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingDarkMode()
	{
		//画面モードは解放条件を満たしていない時は動作しないようにする
		if(! _titleSceneMngrComponent.checkOpenDarkModeSetting()){		
        	//表示前と後の状態によってポップアップタイプを分ける
			MIssueAccess mIssueAccs 			= new MIssueAccess();	//現在の正解数取得のため
			// The count passed to the lock popup is 90 minus the answered count from MIssueAccess;
			// for example, 62 answered gives 28. On this path no sound plays and the After state
			// is left unchanged.
			int 	rest 						= 90
											 	- mIssueAccs.getCategoryIssueAnsweredCount();
			_popupController.dispPopUp(PopUpController.POPUP_TYPE.LOCK_DARK_MODE, rest);
			return;
		}
		else{

			//効果音
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

			//ライト→ダークの場合は警告ポップアップを挟む
			bool wakeUpPopUp 		= (_mSystemEntityAfter.ScreenMode 	== 0)
										? true
										: false;	

			// Going from light (0) to dark only raises the confirmation popup and leaves
			// ScreenMode at 0; this method does not set it to 1. Going from dark back to light
			// toggles and repaints immediately.
			if(wakeUpPopUp){

				_popupController.dispPopUp(PopUpController.POPUP_TYPE.CHANGE_TO_DARK_MODE, 0);
			}
			else{
				_mSystemEntityAfter.ScreenMode 	= (_mSystemEntityAfter.ScreenMode == 0) ? 1 : 0;
				setButtonImage(_mSystemEntityAfter);
			}						
		}
	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingBGMChange()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

		// BGM is compared in checkSettingChanged and passed to the store in settingCommit, but
		// setButtonImage shows no BGM state, so this toggle has no visible effect on this screen.
		_mSystemEntityAfter.BGM =  (_mSystemEntityAfter.BGM == 0) ? 1 : 0;
		setButtonImage(_mSystemEntityAfter);
	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingSEChange()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

		// SE_OnOff is counted as a change by checkSettingChanged, and settingCommit saves it.
		_mSystemEntityAfter.SE_OnOff =  (_mSystemEntityAfter.SE_OnOff == 0) ? 1 : 0;
		setButtonImage(_mSystemEntityAfter);
	}
	
	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingFontSizeChange(int sizeNum)
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

		// The number is stored without a range check. setFontSizeSettingButtonImage tints a button
		// only for 1, 2 or 3.
		_mSystemEntityAfter.FontSize 	= sizeNum;
		setButtonImage(_mSystemEntityAfter);
	}

	//ボタンデザインボタン
	//------------------------------------------------------------
	//【関数】ボタンデザイン変更
	//------------------------------------------------------------
	public void settingButtonDesignChange(int design)
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main", 0);

		// Only the After content list and the cursor change here; settingCommit saves the status.
		// If no SEIGO_BUTTON_DESIGN row was loaded, setContentAfterStatus stores nothing, but the
		// cursor still moves.
		setContentAfterStatus(MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN, design);
		setButtonDesignCursol(design);
	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void settingIssueSpeedChange()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_toggle", 0);

		// A status of 1 becomes 2, and any other value becomes 1, including 2 and the 0 returned
		// for a missing row.
		int statusVal = (getContentAfterStatus(MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE) == 1)	? 2 : 1;	//一問毎←→全問
		setContentAfterStatus(MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE, statusVal);

		// The sprite is set from the computed value rather than read back. It therefore changes
		// even when no ISSUE_DISP_TYPE row exists to hold the value.
		setIssueSpeedSettingButtonImage(statusVal);
	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void tapInitCheck()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main", 0);

		// Only the confirmation popup is raised here; no setting or stored value is changed.
		_popupController.dispPopUp(PopUpController.POPUP_TYPE.CHECK_INIT_CHECK, 0);
	}

	//------------------------------------------------------------
	//【関数】各設定処理関数（バイブ、モード、背景等）
	//------------------------------------------------------------
	public void tapInitAllData()
	{
		//効果音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main", 0);

		// As with tapInitCheck, this only raises the popup and changes no data itself.
		_popupController.dispPopUp(PopUpController.POPUP_TYPE.CHECK_INIT_ALL_DATA, 0);
	}

	//------------------------------------------------------------
	//【関数】ボタンデザインカーソル制御
	//------------------------------------------------------------
	private void setButtonDesignCursol(int design)
	{
		//現状は「1」もしくはその他だけしか考慮していないので注意
		if( design <= 1){
			// Values up to 1, including the 0 read for a missing row, place the cursor at design
			// A. 2 and above all use design B's position.
			imgButtonDesignCursol.gameObject.transform.localPosition = new Vector2(btnSettingButtonDesignA.gameObject.transform.localPosition.x, btnSettingButtonDesignA.gameObject.transform.localPosition.y);
		}else{
			imgButtonDesignCursol.gameObject.transform.localPosition = new Vector2(btnSettingButtonDesignB.gameObject.transform.localPosition.x, btnSettingButtonDesignB.gameObject.transform.localPosition.y);
		}
	}

	//------------------------------------------------------------
	//【関数】設定完了処理関数
	//------------------------------------------------------------
	public void settingCommit()
	{
		//プログレス開始
		_titleSceneMngrComponent.startProgress(PopUpController.PROGRESS_TYPE.SETTING_COMMIT);
		
		// The values come from the After entity in the order the update method takes them.
		_mSystemAccs.updateDataSetting(
			_mSystemEntityAfter.BGM, _mSystemEntityAfter.SE_OnOff, _mSystemEntityAfter.ScreenMode, _mSystemEntityAfter.FontSize,
			_mSystemEntityAfter.NextIssueSetting, _mSystemEntityAfter.VibeSetting);
		//ダークモード設定
		_mContentAccs.updateData("ContentStatus", MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING, getContentAfterStatus(MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING));
		//偏差値ボタンデザイン
		_mContentAccs.updateData("ContentStatus", MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN, getContentAfterStatus(MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN));
		//出題数ステータス更新
		_mContentAccs.updateData("ContentStatus", MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE, getContentAfterStatus(MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE));

		//After情報のリロード
		setCurrentSetting();
		
	}

	#region 各種情報保持処理
	//------------------------------------------------------------
	//【関数】現在の設定と、変更する予定の設定（After設定）に差分があるかのチェック処理
	//------------------------------------------------------------
	private bool checkSettingChanged()
	{
		//システムマスタ
		List<MSystemEntity> resultMSystemEntityList;
		//変更前	
		resultMSystemEntityList = _mSystemAccs.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1);	
		// The before values come from a fresh query on the store, using its first row. The After
		// values are the objects the handlers have been editing since disp or the last commit.
		MSystemEntity mSystemEntityBefore = resultMSystemEntityList[0];


		//-------------------------------------
		//画面モードチェック
		//-------------------------------------
		if(mSystemEntityBefore.ScreenMode != _mSystemEntityAfter.ScreenMode)
        {
			// Each comparison returns at the first difference, so the remaining fields and the
			// per-row content queries below are skipped. The order affects how much is queried,
			// not the result.
			return true;
		}
		//-------------------------------------
		//振動設定
		//-------------------------------------
		if(mSystemEntityBefore.VibeSetting != _mSystemEntityAfter.VibeSetting)
        {
			return true;
		}
		//-------------------------------------
		//次回出題設定
		//-------------------------------------
		if(mSystemEntityBefore.NextIssueSetting != _mSystemEntityAfter.NextIssueSetting)
        {
			return true;
		}
		//-------------------------------------
		//BGM設定設定
		//-------------------------------------
		if(mSystemEntityBefore.BGM != _mSystemEntityAfter.BGM)
        {
			return true;
		}
		//-------------------------------------
		//SE設定設定
		//-------------------------------------
		if(mSystemEntityBefore.SE_OnOff != _mSystemEntityAfter.SE_OnOff)
        {
			return true;
		}
		//-------------------------------------
		//フォントサイズ
		//-------------------------------------
		if(mSystemEntityBefore.FontSize != _mSystemEntityAfter.FontSize)
        {
			return true;
		}

		//-------------------------------------
		//コンテンツ
		//-------------------------------------
		for(int i = 0; i < _lstContentEntityAfter.Count; i++)
        {

			//コンテンツ設定取得
			List<MContentEntity> mContentEntityList;
			//変更前の値を取得
			mContentEntityList = _mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, _lstContentEntityAfter[i].Content);	

			// Each loaded content row is queried again by its key, which costs one query per row.
			// Only the first returned row with the same Content is compared before breaking out. A
			// row that the key query does not return never counts as a change.
			for(int j = 0; j < mContentEntityList.Count; j++)
			{
				if(_lstContentEntityAfter[i].Content == mContentEntityList[j].Content)
				{				
				
					if(_lstContentEntityAfter[i].ContentStatus != mContentEntityList[j].ContentStatus)
					{	
						return true;
					}
					else{
						break;
					}
					
				}
			}

		}
		
		// Reached only when all six system fields and every compared content status match.
		return false;	//差分なし
	}


	//------------------------------------------------------------
	//【共通】After設定値保持関数
	//------------------------------------------------------------
	private void setContentAfterStatus(MContentAccess.CONTENT_TYPE content, int statusVal)
	{
		// Only the first row with a matching Content is updated. With no match the call does
		// nothing, so a status for a content type missing from the loaded list is not kept.
		for(int i = 0; i < _lstContentEntityAfter.Count; i++)
		{
			if(_lstContentEntityAfter[i].Content == content)
			{
				_lstContentEntityAfter[i].ContentStatus = statusVal;
				break;
			}
		}
	}

	//------------------------------------------------------------
	//【共通】After設定値取得関数
	//------------------------------------------------------------
	private int getContentAfterStatus(MContentAccess.CONTENT_TYPE content)
	{
		// 0 is returned when no row matches. Callers treat it as outside the normal range, giving
		// a null issue-speed sprite and the design-A cursor.
		int result = 0;

		for(int i = 0; i < _lstContentEntityAfter.Count; i++)
		{
			if(_lstContentEntityAfter[i].Content == content)
			{
				result = _lstContentEntityAfter[i].ContentStatus;
				break;
			}
		}

		return result;
	}

	//------------------------------------------------------------
	//【共通】偏差値ボタンの表示調整
	//------------------------------------------------------------
	private void checkToDispButtonDesign()
	{
		//コンテンツマスタ（解放フラグを用いる）
		List<MContentEntity> mContentEntityList  = _mContentAccs.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.SEIGO_BUTTON_DESIGN);

		// The design group is shown only when the key query returns a row whose IsOpen is 1. An
		// empty result or any other flag value hides it.
		if(mContentEntityList.Count > 0 && mContentEntityList[0].IsOpen == 1){			//解放済み
			objSettingButtonDesign.SetActive(true); 	
		}else{																			//未解放(あるいは取得できない場合でも)
			objSettingButtonDesign.SetActive(false); 
		}
	}
	#endregion
}
