/*
 * Receives the main scene's button taps and forwards each to MainSceneManager, except share, which
 * goes to CommonUtil. Only the two answer buttons check MainSceneManager.tapEnable first, so
 * answer taps are dropped while it is false.
 */
using UnityEngine;

public class MainTapManager : MonoBehaviour {
    /// <summary>
    /// Must carry a MainSceneManager; Awake caches it.
    /// </summary>
    [SerializeField] GameObject objMainMngr;
    MainSceneManager _mainSceneMngr;

    private void Awake()
    {
        _mainSceneMngr = objMainMngr.GetComponent<MainSceneManager>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /*
    **正誤・誤りボタン処理
    **-------------------------
    **
    */
    public void tapAnswerSei()
    {
        // answerSeiGo clears tapEnable at once, so a second tap on either answer button is ignored
        // until something sets it true again.
        if (!_mainSceneMngr.tapEnable) return;
        _mainSceneMngr.answerSeiGo(true);
    }

    public void tapAnswerGo()
    {
        if (!_mainSceneMngr.tapEnable) return;
        _mainSceneMngr.answerSeiGo(false);
    }

    /**
	** 次へボタン処理
	* ----------------------
	*/
    public void tapNext()
    {
        // Not gated by tapEnable.
        _mainSceneMngr.next();
    }

    /**
	** チェックボタン処理
	* ----------------------
	*/
    public void changeCheck()
    {
        _mainSceneMngr.changeCheck();
    }

    /**
	** 結果画面 不正解でチェック ボタン処理
	* ----------------------
	*/
    public void tapResultCheck()
    {
        _mainSceneMngr.incorrectAnswerAllCheck();
    }

    /**
	** もどるボタン処理
	* ----------------------
	*/
    public void tapReturnToTitle()
    {
        _mainSceneMngr.sceneChange();
    }

    /**
	** 挑戦ボタン処理
	* ----------------------
	*/
    public void tapRetry()
    {
        _mainSceneMngr.retry();
    }

    /**
	** シェア ボタン処理
	* ----------------------
	*/
    public void tapShare()
    {
        SingletonMonoBehaviour<CommonUtil>.Instance.OnShare();
    }

    /*
    **結果表示ボタン処理
    **-------------------------
    */
    public void tapEnd()
    {
        // Ends the session early through the TO_RESULT progress run.
        _mainSceneMngr.toResult();
    }

    /*
    **SendingProblemボタン処理
    **-------------------------
    */
    public void tapSendingProblem()
    {
        _mainSceneMngr.sendingProblem();
    }

}
