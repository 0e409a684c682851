/*
 * Runs the intermediate loading scene. It frees memory and loads the scene named by
 * GlobalData.nextScene in the background without activating it. Once loading reaches its hold
 * point, it fades a dark cover and then activates the new scene. The coroutine and Update share
 * the _sceneLoaded flag, and the fade chain ends in sceneChange, which clears nextScene and
 * releases activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MiddleSceneManager : MonoBehaviour {

	[SerializeField] Image imgBackGround;												                ///< 背景カバー
	[SerializeField] Image imgOverGround;												                ///< 画面遷移用カバー

	AsyncOperation _async;                                                                              ///< 非同期に読み込む

	bool _sceneLoaded;                                                                                  ///< シーンの読み込み完了判定

	string _nextSceneNm;                                                                                ///< 次のシーン名
	
	void Start () {
		System.GC.Collect ();									//不要になったメモリを破棄
		Resources.UnloadUnusedAssets ();						//不要になったリソースを破棄

		/// <summary>
		/// 遷移先のシーンを切り替え
		/// </summary>
		switch (SingletonMonoBehaviour<GlobalData>.Instance.nextScene){
			case GlobalData.SCENE.TITLE:
				_nextSceneNm = "TitleScene";
				break;
			case GlobalData.SCENE.MAIN:
				_nextSceneNm = "MainScene";
				break;
			default:
				break;
		}

		StartCoroutine(loadScene());
		
	}

	void Update () {
		// The flag is cleared at once so the fade starts only once; nextScene is still set here
		// because sceneChange resets it only after the fade.
		if(_sceneLoaded){										// 次の画面読み込みが終わったら
			
			_sceneLoaded = false;

			/// <summary>
			///　遷移後画面がメインならタイトルシーンを消しておく
			/// </summary>
			overGroundFade(SingletonMonoBehaviour<GlobalData>.Instance.nextScene == GlobalData.SCENE.MAIN);
		}
	}

	/// <summary>
	/// 次のシーンをロード
	/// </summary>
	IEnumerator loadScene(){
		_async = SceneManager.LoadSceneAsync(_nextSceneNm);
		_async.allowSceneActivation = false;								// 取り込む処理が終了しても次のシーンへ行かない
		
		// With activation held back, progress stops at 0.9 instead of reaching 1, so this loop
		// waits for that point.
		while (_async.progress < 0.9f){											// 読み込みが終わるまでループ
			yield return new WaitForEndOfFrame ();
		}

		_sceneLoaded = true;												// 読み込みが終わったらシーンのロード完了判定をONに
		// This yield finishes only after sceneChange allows activation.
		yield return _async;												//　処理が終わるまで待つ
		
	}

	/// <summary>
	/// フェード処理
	/// </summary>
	void overGroundFade(bool fadeOut){
		Color colorFrom = new Color ();

		// Going to the main scene darkens the cover to 85% opacity; any other target fades it only
		// to 5%.
		if(fadeOut){
			colorFrom = new Color(0f,0f,0f,0.85f);
		} else {
			colorFrom = new Color(0f,0f,0f,0.05f);
		}

		float timeDuration = 0.15f;												// フェードアウトにかける時間

		imgOverGround.DOColor(colorFrom, timeDuration).SetEase(Ease.Linear)
			.OnComplete(() => { 												// フェード終了後、

				// The true argument makes the 0.05 s wait ignore the time scale.
				DOVirtual.DelayedCall (0.05f, () => {							// wait後、
					sceneChange ();												// シーンを切り替える
				}, true);

			});
	}

	/// <summary>
	/// 実際にシーンを切り替え
	/// </summary>
	void sceneChange(){
		SingletonMonoBehaviour<GlobalData>.Instance.nextScene = GlobalData.SCENE.NONE;			// 次のシーンへの移動切り替えを外す
		this._async.allowSceneActivation = true;												// 次のシーンへ切り替え
	}
}
