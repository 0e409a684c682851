/*
 * Receives title screen button taps: each handler plays the se_main sound effect first and then
 * passes the tap to the TitleSceneManager taken from the serialized object in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル画面操作管理
/// </summary>
public class TitleTapManager : MonoBehaviour
{
    /// <summary>
    /// タイトル画面管理オブジェクト
    /// </summary>
    [SerializeField]
    GameObject objTitleMngr;

    private TitleSceneManager _titleSceneMngr;

    private void Awake()
    {
        // The referenced object must carry a TitleSceneManager, since every handler calls through
        // this field.
        _titleSceneMngr = objTitleMngr.GetComponent<TitleSceneManager>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    /// <summary>
    /// 設定ボタンタップ
    /// </summary>
    public void tapSetting()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        _titleSceneMngr.showSetting();
    }

    public void tapReview()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        _titleSceneMngr.toStoreReview();
    }

    public void tapRandomIssue()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        _titleSceneMngr.startRandomIssue();
    }

    public void tapCheckedIssue()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        _titleSceneMngr.startCheckedIssue();
    }

    public void tapCategoryIssue(int categoryNo)
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        // The category number is passed straight on; 99 selects the gated category handled in
        // TitleSceneManager.
        _titleSceneMngr.startCategoryIssue(categoryNo);
    }

    public void tapMoshi()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        _titleSceneMngr.tapMoshiTran();
    }

    public void startMoshi(int moshiNo)
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        // Takes the same path as tapMoshi, so the lock check and the form selection pop-up apply
        // here too.
        _titleSceneMngr.tapMoshiTran();
    }

    public void tapScrollTop()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        _titleSceneMngr.scrollToTop();
    }

    public void tapScrollBottom()
    {
        // SE再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");

        // Moves the content to the fixed bottom y set in TitleSceneManager; as with every other
        // tap, the sound plays first.
        _titleSceneMngr.scrollToBottom();
    }
}
