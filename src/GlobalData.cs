/*
 * Holds state shared across scenes on one persistent object: the current and next scene, what
 * follows a return to the title, the question mode and selections, fonts, and debug flags. Other
 * code reads and writes these public fields through GlobalData.Instance, and nothing in this class
 * changes them.
 */
using UnityEngine;
using TMPro;

public class GlobalData : SingletonMonoBehaviour<GlobalData> {

	/// <summary>
	/// MSystemAccess opens a database file with this same name.
	/// </summary>
	public const string DB_NM = "UM.sqlite";
	
	// ゲーム内！使用中のシーン
	public SCENE currentScene;
	
	// 遷移先のシーン
	public SCENE nextScene;
	
	// タイトルに戻るボタンを押下した際、その後の処理を選択
	public RETURN_TITLE_EVENT returnTitleEvent;
	
	// 文章の出題種類
	public MONDAI_TYPE mondaiType;	
	public ISSUE_FORM issueForm;
	
	public bool tapMovieAdButton;
	
	// カテゴリのもしもクイズ用
	public int selectCategory;
	// ダウンロードのもしもクイズ用
	public int selectMoshiNo;
	
	// 人物のカテゴリから「市区町村名」を選択した際の引数
	public System.Collections.Generic.List<int> lstTownNmMondaiSelectCity;
	// 施設名カテゴリの「自分の知ってる施設名を表示」を選択した際の引数
	public int lstSpotMondaiSelectCity;
	public System.Collections.Generic.List<int> lstSpotMondaiSelectTown;	
	
	public TMP_FontAsset[] fontAsset;
	public Font[] fonts;	
	public bool checkMondaiOnly;
	public bool debugMode;
	
    void Awake()
    {
        if (this != GlobalData.Instance)
        {
            Destroy(this);
            return;
        }

        //以下の呪文で、シーン変更時にもオブジェクトを削除しないようにする
        DontDestroyOnLoad(gameObject);
    }
	
	static bool created = false;
    // Use this for initialization
    void Start () {

		// created is static, so the first instance to reach Start keeps it set for the whole run,
		// and any later one destroys its entire GameObject, not just the component.
		if (!created) {
			DontDestroyOnLoad (this);
			created = true;
		} else {
			Destroy (this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private bool checkPhoneX_Aspect()
	{
		bool isPhoneX = false;
        float scrh = Screen.height; 
        float scrw = Screen.width; 
        float aspect = scrh / scrw;
		
        // The ratio is height over width. For example, 2436/1125 ≈ 2.17 gives true, 1920/1080 ≈
        // 1.78 gives false, exactly 2.1 gives false, and any landscape screen gives false.
        if (aspect > 2.1f) 
		{ 
				isPhoneX = true;
        }
		
		return isPhoneX;
    }

	public enum ISSUE_FORM {
		NONE, NORMAL, HONBAN
	}

#region クリスプ再生のための判定・遷移用
	public enum SCENE {
		NONE, TITLE, MIDDLE, MAIN
	}

	public enum MONDAI_TYPE {
		/// <summary>
		/// CATEGORY_IMAGE and MOSHI_IMAGE have the explicit values 91 and 92, and the others run
		/// from 0 to 5.
		/// </summary>
		NONE, CATEGORY, MOSHI, RANDOM, CHECKED, CONSTANT, CATEGORY_IMAGE = 91, MOSHI_IMAGE = 92
	}

	public enum RETURN_TITLE_EVENT {
		NONE, INTERSTITIAL_CRISP, INTERSTITIAL_AD, PLEASE_REVIEW, ANNOUNCE_OPEN_BIG_ISSUE, ANNOUNCE_OPEN_DARK_MODE
	}		
	
	public enum CRISP_BIG_BANNER {
		NONE,  BONUS_PEKA, PLUS_GOD, ICHI_GAME_COMBO
	}
#endregion
}
