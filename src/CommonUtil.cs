/*
 * Shared app services kept as one persistent instance: it sets the target frame rate, opens store
 * pages for this app and related apps, places an in-house interstitial prefab on the scene canvas
 * and checks the screen aspect ratio. Sharing runs as a coroutine that captures the screen after
 * rendering and trims 8% from the top and bottom. It saves the result as a PNG under the
 * persistent data path and passes the text, both store links and the image path to the share
 * plugin.
 */
using System.Security.Cryptography;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 共通クラス
/// </summary>
public class CommonUtil : SingletonMonoBehaviour<CommonUtil>
{
    public enum APP_FPS
    {
        /// <summary>
        /// 30fps
        /// </summary>
        FPS_30,
        /// <summary>
        /// 60fps
        /// </summary>
        FPS_60
    }

    /// <summary>
    /// NONE has no store address, so toStore opens nothing for it.
    /// </summary>
    public enum CRISP_APP
    {
        NONE = 0,
        BONUS_PEKA = 1,
        PLUS_GOD = 2,
        ICHI_GAME_COMBO = 3
    }

    /// <summary>
    /// 自社インタースティシャル用オブジェクト
    /// </summary>
    [SerializeField]
    GameObject objCrispInterstitial_prfb;

    /// <summary>
    /// 一回生成しているか判断
    /// </summary>
    static bool created = false;

    // APP URL
    string thisAppUrl_iOS = "https://store.example/ios/app/quiz";
    string thisAppUrl_android = "https://store.example/android/app/quiz";

    // APP URL(短縮)
    string thisAppUrl_iOS_short = "https://short.example/quiz-ios";
    string thisAppUrl_android_short = "https://short.example/quiz-android";

    string appUrl_iOS_bonusPeka = "https://store.example/ios/app/app1";
    string appUrl_iOS_plusGod = "https://store.example/ios/app/app2";
    string appUrl_iOS_ichiGameCombo = "https://store.example/ios/app/app3";
    string appUrl_android_bonusPeka = "https://store.example/android/app/app1";
    string appUrl_android_plusGod = "https://store.example/android/app/app2";
    string appUrl_android_ichiGameCombo = "https://store.example/android/app/app3";

    // Use this for initialization
    void Awake () {

        // 以前に生成されているか調べます
        if (this != SingletonMonoBehaviour<CommonUtil>.Instance)
        {
            // 既に作られていればAwakeをキャンセルし、破棄します
            Destroy(this);
            return;
        }

        // 破棄しません
        DontDestroyOnLoad(this.gameObject);
    }

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void instantiateCrispAppInterstitial()
    {
        // Requires a GameObject named Canvas in the current scene; the copy is parented to it and
        // renamed to the prefab name, dropping the (Clone) suffix Unity adds.
        GameObject objAdInterstitial = Instantiate(objCrispInterstitial_prfb, GameObject.Find("Canvas").transform);
        objAdInterstitial.name = objCrispInterstitial_prfb.name;

        objAdInterstitial.transform.localPosition = new Vector2(0, 0);
    }

    public void toThisAppStore()
    {
        string url = string.Empty;

        // Only the Android address is used here, whichever platform runs.
        url = thisAppUrl_android;

        Application.OpenURL(url);
    }

    /// <summary>
    /// 系列アプリのストアに飛ぶ
    /// </summary>
    public void toStore(CRISP_APP app)
    {
        string url = string.Empty;

        // Only Android addresses are chosen; an unmatched value such as NONE leaves url empty, and
        // the check below then skips OpenURL.
        switch (app)
        {
            case CRISP_APP.BONUS_PEKA:
                url = appUrl_android_bonusPeka;
                break;
            case CRISP_APP.PLUS_GOD:
                url = appUrl_android_plusGod;
                break;
            case CRISP_APP.ICHI_GAME_COMBO:
                url = appUrl_android_ichiGameCombo;
                break;
        }

        if(url != string.Empty)
        {
            Application.OpenURL(url);
        }
    }

    public void OnShare()
    {
        StartCoroutine(Share());
    }

    private IEnumerator Share()
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // ReadPixels copies from the current render target, so waiting for the end of the frame
        // makes it read the fully drawn screen.
        yield return new WaitForEndOfFrame();
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        texture.Apply();

        //キャプチャ用のパスを用意
        string texture_url = Application.persistentDataPath + "/screenSht.png";


        // Example: a 1920-pixel-high screen gives trimPx 307, so rows 153 to 1765 are kept, a
        // 1613-pixel-high strip with both edges cut off.
        int trimPx = (int)(texture.height * 0.16f);

        //Texture2Dから色情報を取得
        Color[] pixel = texture.GetPixels(0, trimPx / 2, texture.width, texture.height - trimPx);

        //色情報からTexture2Dを生成
        Texture2D clipTex = new Texture2D(texture.width, texture.height - trimPx);
        clipTex.SetPixels(pixel);
        clipTex.Apply();

        //キャプチャした画像をPNGに変換
        byte[] bytes = ImageConversion.EncodeToPNG(clipTex);
        // Both the full capture and the trimmed texture are destroyed once encoded.
        Destroy(texture);
        Destroy(clipTex);

        //既に同じパスにファイルがあったら削除しておく
        if (File.Exists(texture_url))
        {
            File.Delete(texture_url);
        }

        //上記パスに書き込み
        File.WriteAllBytes(texture_url, bytes);

        // -----------------------------------------------------------------------
        // シェア

        string comment = string.Empty;
        comment = "GET!運転免許【2019対応ver】\n";
        string url = "iOS:" + thisAppUrl_iOS_short + "\nandroid:" + thisAppUrl_android_short;

        // The share call receives the saved file path, so the PNG must be written before this
        // line.
        SocialConnector.SocialConnector.Share(comment, url, texture_url);
    }

    /// <summary>
    /// Uses the same trim as Share but reads the screen at once, without waiting for the end of the
    /// frame, and writes to the given path.
    /// </summary>
    private void CaptureScreenshot(string path)
    {
        Texture2D texture = getScreenCapTexture();

        //Texture2Dの高さの16%の領域をトリミング対象範囲にした
        int trimPx = (int)(texture.height * 0.16f);

        //Texture2Dから色情報を取得
        Color[] pixel = texture.GetPixels(0, trimPx / 2, texture.width, texture.height - trimPx);

        //色情報からTexture2Dを生成
        Texture2D clipTex = new Texture2D(texture.width, texture.height - trimPx);
        clipTex.SetPixels(pixel);
        clipTex.Apply();

        //キャプチャした画像をPNGに変換
        byte[] bytes = ImageConversion.EncodeToPNG(clipTex);
        Destroy(texture);

        //指定パスに書き込み
        File.WriteAllBytes(path, bytes);
    }

    private Texture2D getScreenCapTexture()
    {
        Texture2D screenCap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenCap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        screenCap.Apply();

        return screenCap;
    }

    /// <summary>
    /// アプリのFPSを変更する
    /// </summary>
    /// <param name="appFPS"></param>
    public void changeAppFPS(APP_FPS appFPS)
    {
        // Any value outside the two enum members leaves the frame rate unchanged.
        switch (appFPS)
        {
            case APP_FPS.FPS_30:
                Application.targetFrameRate = 30;
                break;
            case APP_FPS.FPS_60:
                Application.targetFrameRate = 60;
                break;
        }
    }

    /// <summary>
    /// 画面サイズが3:4以上であるかチェックする
    /// </summary>
    /// <returns></returns>
    public bool checkScreenSize3_4()
    {
        bool is3_4 = false;

        float wPix = Screen.width;
        float hPix = Screen.height;
        // Height is divided by width: 1536x2048 gives 1.333 and returns true, while 1080x1920
        // gives 1.778 and returns false, so true means the screen is 3:4 or wider.
        float hRatio = hPix / wPix;

        Debug.Log("幅:1 高さ:" + hRatio);

        if (hRatio < 1.34f)
        {
            is3_4 = true;
        }
        else
        {
            is3_4 = false;
        }

        return is3_4;
    }
}
