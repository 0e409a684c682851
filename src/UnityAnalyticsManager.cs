/*
 * Keeps one analytics component alive across scene loads and sends Unity Analytics custom events.
 * sendCustomEvent turns an EVENT_TYPE and an optional number into a Japanese event name through
 * getEventNm, while sendIssueProblem builds a name from six question identifiers; both send that
 * name with a one-entry dictionary mapping the name to true. Awake removes components that are not
 * the singleton Instance, and Start additionally uses the static created flag to destroy the
 * GameObject of any later instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// AnalyticsMenager.cs 内にUnityアナリティクス関係
/// ***不変***
/// </summary>
public class UnityAnalyticsManager : SingletonMonoBehaviour<UnityAnalyticsManager>
{
    /// <summary>
    /// Static, so it outlives scene loads; the first Start sets it and every later Start destroys
    /// its own GameObject.
    /// </summary>
    private static bool created = false;
    private const int EVENT_COUNT = 5;
    
    public enum EVENT_TYPE
    {
        NONE = 0,
        START_RANDOM = 1,
        START_CHECK = 2,
        START_CATEGORY = 3,
        START_MOSHI_NORMAL = 4,
        START_MOSHI_HONBAN = 5,
        CATEGORY_COMP = 6,
        ISSUE_PROBLEM = 7,
        PLAY_AD_MOVIE_MOSHI_OPEN = 11,
        PLAY_AD_MOVIE_CHANGE_DARK_MODE = 12,
        PLAY_AD_MOVIE_CHECK_PLUS = 13,
    }

    private void Awake()
    {
        //シーン内にGameObjectが存在していたら削除
        if (this != SingletonMonoBehaviour<UnityAnalyticsManager>.Instance)
        {
            // Destroy(this) removes only this component, leaving its GameObject in the scene.
            Destroy(this);
            return;
        }
        //シーン遷移してもGameObjectが破棄されないように設定
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!created)
        {
            DontDestroyOnLoad(this);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    // カスタムイベント送信
    public void sendCustomEvent(EVENT_TYPE eventType, int val = 0)
    {
        // val is the category number that the category events carry in their name.
        string eventName = this.getEventNm(eventType, val);
        Analytics.CustomEvent(
            eventName, new Dictionary<string, object>
            {
                { eventName, true },
            });
    }

    private string getEventNm(EVENT_TYPE eventType, int val = 0)
    {
        string eventNm = string.Empty;
        // NONE and any unlisted value leave the empty string, which sendCustomEvent then uses as
        // the event name.
        switch (eventType)
        {
            case EVENT_TYPE.CATEGORY_COMP:
                // val is inserted as given, e.g. 3 gives カテゴリ3をコンプ.
                eventNm = "カテゴリ" + val.ToString() + "をコンプ";
                break;
            case EVENT_TYPE.START_RANDOM:
                eventNm = "学習の開始:おまかせ10問";
                break;
            case EVENT_TYPE.START_CHECK:
                eventNm = "学習の開始:チェック問題";
                break;
            case EVENT_TYPE.START_CATEGORY:
                eventNm = "学習の開始:カテゴリ" + val.ToString();
                break;
            case EVENT_TYPE.START_MOSHI_NORMAL:
                eventNm = "学習の開始:模試(一問一答)";
                break;
            case EVENT_TYPE.START_MOSHI_HONBAN:
                eventNm = "学習の開始:模試(本番形式)";
                break;
            case EVENT_TYPE.ISSUE_PROBLEM:
                eventNm = "問題報告";
                break;
            case EVENT_TYPE.PLAY_AD_MOVIE_CHANGE_DARK_MODE:
                eventNm = "動画リワード再生_ダークモード";
                break;
            case EVENT_TYPE.PLAY_AD_MOVIE_CHECK_PLUS:
                eventNm = "動画リワード再生_チェック数の増加";
                break;
            case EVENT_TYPE.PLAY_AD_MOVIE_MOSHI_OPEN:
                eventNm = "動画リワード再生_模試の開放";
                break;
        }
        return eventNm;
    }

    public void sendIssueProblem(int issueClass, int moshiNo, int issueCategory, int categoryInternalNo, int issueType, int issueNo)
    {
        // Identifiers are joined by underscores in parameter order, e.g. 1,2,3,4,5,6 gives
        // 問題報告_1_2_3_4_5_6, so each reported question sends its own event name.
        string eventName = "問題報告_" + issueClass + "_" + moshiNo + "_" + issueCategory + "_" + categoryInternalNo + "_" + issueType + "_" + issueNo;

        Analytics.CustomEvent(
            eventName, new Dictionary<string, object>
            {
                { eventName, true },
            });

    }
}
