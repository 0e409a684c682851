/*
 * Plays sound effects by clip name through the AudioSource on the same object, either at once or
 * after a delay run as a coroutine. Awake keeps the first instance alive across scene loads and
 * removes later copies of the component.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 効果音の再生
/// シーンをまたいで一つだけ保持する
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    /// <summary>
    /// 効果音（クリップ名で呼び出す）
    /// </summary>
    [SerializeField]
    AudioClip[] seClips;

    AudioSource _audioSource;

    void Awake()
    {
        // 以前に生成されているか調べます
        if (this != SingletonMonoBehaviour<AudioManager>.Instance)
        {
            // 既に作られていればAwakeをキャンセルし、破棄します
            Destroy(this);
            return;
        }

        // 破棄しません
        DontDestroyOnLoad(this.gameObject);

        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 効果音を再生する
    /// </summary>
    /// <param name="seName">クリップ名</param>
    /// <param name="delay">再生までの秒数（0はすぐに再生）</param>
    public void PlaySE(string seName, float delay = 0.0f)
    {
        // Takes the first clip whose name matches. An unknown name only logs and plays nothing.
        AudioClip clip = System.Array.Find(seClips, c => c.name == seName);
        if (clip == null)
        {
            Debug.Log("効果音がみつかりませんでした:" + seName);
            return;
        }

        if (delay > 0)
        {
            StartCoroutine(playSEDelayed(clip, delay));
        }
        else
        {
            _audioSource.PlayOneShot(clip);
        }
    }

    IEnumerator playSEDelayed(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        _audioSource.PlayOneShot(clip);
    }
}
