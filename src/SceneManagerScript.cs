using System.Collections;
using UnityEngine;

/// <summary>
/// The chapter screen's music, one clip per chapter, faded in and out and silent while
/// GameData.isMusicOn is off; and the sharing on Twitter.
/// </summary>
public class SceneManagerScript : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioClip[] chapterMusic;
    private const float fadeTime = 1f;

    void Update()
    {
        // the music toggle only sets the flag; the music follows it
        musicSource.mute = !GameData.isMusicOn;
    }

    public IEnumerator SetLevelMusicByChapter(int chapter)
    {
        AudioClip chapterClip = chapterMusic[chapter];
        if (musicSource.isPlaying && musicSource.clip == chapterClip)
            yield break;

        // a different clip fades out first
        if (musicSource.isPlaying)
        {
            IEnumerator fadeOut = FadeOutCurrentMusic();
            while (fadeOut.MoveNext())
                yield return fadeOut.Current;
        }

        musicSource.clip = chapterClip;
        musicSource.volume = 0f;
        musicSource.Play();
        for (float t = 0f; t < 1f; )
        {
            t += Time.deltaTime / fadeTime;
            musicSource.volume = Mathf.Lerp(0f, 1f, t);
            yield return null;
        }
    }

    public IEnumerator FadeOutCurrentMusic()
    {
        float startVolume = musicSource.volume;
        for (float t = 0f; t < 1f; )
        {
            t += Time.deltaTime / fadeTime;
            musicSource.volume = Mathf.Lerp(startVolume, 0f, t);
            yield return null;
        }
        musicSource.Stop();
    }

    public void StartTwitterSharing()
    {
        string tweet = "I sold my soul to a puzzle of tiles. Ref. No. : " + GameData.soulReferenceNo;
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(tweet));
    }
}
