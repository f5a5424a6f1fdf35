/*
 * Applies the sound and music on/off prefs, each stored as 1 or 0 and defaulting to 1, and fades
 * the music volume in or out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource music;
	Dictionary<string, string> eventLog = new Dictionary<string,string>(1) { {"enabled", "yes"} };
	
    enum Fade { In, Out }


    /// <summary>
    /// Missing keys are written as 1 first, so both start on. The handlers then write the same
    /// value back.
    /// </summary>
    void Awake()
    {
        if (!PlayerPrefs.HasKey("Sound"))
            PlayerPrefs.SetInt("Sound", 1);
        if (!PlayerPrefs.HasKey("Music"))
            PlayerPrefs.SetInt("Music", 1);

        OnActivateSound(PlayerPrefs.GetInt("Sound") == 0 ? false : true);
        OnActivateMusic(PlayerPrefs.GetInt("Music") == 0 ? false : true);

        if (music != null)
            music.Play();
    }

    public void FadeInMusic()
    {
        if (PlayerPrefs.GetInt("Music") > 0)
            StartCoroutine(DoFadeMusic(Fade.In, 1f));
    }

    public void FadeOutMusic(float time)
    {
        if (PlayerPrefs.GetInt("Music") > 0)
            StartCoroutine(DoFadeMusic(Fade.Out, time));
    }

    /// <summary>
    /// The volume moves linearly over the given time. With time 2, t grows by 0.5 per second and
    /// the loop stops once t passes 1, about 2 s later.
    /// </summary>
    IEnumerator DoFadeMusic(Fade fadeType, float time)
    {
        float start = (fadeType == Fade.In) ? 0 : 1;
        float end = (fadeType == Fade.In) ? 1 : 0;
        float t = 0;
        float step = 1 / time;
        while (t <= 1.0f)
        {
            t += step * Time.deltaTime;
            music.volume = Mathf.Lerp(start, end, t);
            yield return 0;
        }
    }

    /// <summary>
    /// Controls the global listener volume. The music is excluded from it by OnActivateMusic.
    /// </summary>
    void OnActivateSound(bool on)
    {
        PlayerPrefs.SetInt("Sound", on ? 1 : 0);
        AudioListener.volume = on ? 1 : 0;
    }

    /// <summary>
    /// The music ignores the listener volume, so turning sound off does not silence it.
    /// </summary>
    void OnActivateMusic(bool on)
    {
        PlayerPrefs.SetInt("Music", on ? 1 : 0);

        if (music != null)
        {
            music.ignoreListenerVolume = true;
            if (on)
                music.volume = 100;
            else
                music.volume = 0;
        }
    }
}
