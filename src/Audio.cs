/*
 * Plays looping background music and one-shot sound effects from clips in the Resources "Audio"
 * folder. It uses two AudioSources added to the singleton's own GameObject. Awake must run before
 * any other call, since every member uses the sources it creates.
 */
using UnityEngine;

public class Audio : Singleton<Audio>
{

    private AudioSource m_Music;
    private AudioSource m_Sound;

    private string ResourceDir = "Audio";

    /// <summary>
    /// The base call runs first so that a duplicate instance is handled before any sources are
    /// added. Stored volumes are on a 0–100 scale and are divided by 100 for AudioSource, so 80
    /// becomes 0.8.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        this.m_Music = gameObject.AddComponent<AudioSource>();
        this.m_Music.playOnAwake = false;
        this.m_Music.loop = true;
        this.m_Music.volume = Game.Instance.PlayerData.MusicVolume / 100f;
        this.m_Sound = gameObject.AddComponent<AudioSource>();
        this.m_Sound.volume = Game.Instance.PlayerData.SoundVolume / 100f;
    }


    public float MusicVolume { get { return m_Music.volume; } }
    public float SoundVolume { get { return m_Sound.volume; } }

    /// <summary>
    /// Expects the 0–1 AudioSource scale, not the stored 0–100 one.
    /// </summary>
    public void SetMusicVolume(float v)
    {
        this.m_Music.volume = v;
    }

    public void SetSoundVolume(float v)
    {
        this.m_Sound.volume = v;
    }


    /// <summary>
    /// 播放音樂
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayMusic(string audioName)
    {
        // Asking for the track already assigned does nothing, so it does not restart. StopMusic
        // clears the clip, so the same name plays again afterwards.
        string clipName = this.m_Music.clip == null ? "" : this.m_Music.clip.name;
        if (clipName != audioName)
        {
            string path = this.ResourceDir + "/" + audioName;
            AudioClip audioClip = Resources.Load<AudioClip>(path);
            if (audioClip != null)
            {
                this.m_Music.clip = audioClip;
                this.m_Music.Play();
            }
            else
                Debug.Log(path + "=null");
        }
    }

    /// <summary>
    /// 關閉音樂
    /// </summary>
    public void StopMusic()
    {
        this.m_Music.Stop();
        this.m_Music.clip = null;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioName"></param>
    public void PlaySound(string audioName)
    {

        string path = string.IsNullOrEmpty(this.ResourceDir) ? "" : this.ResourceDir + "/" + audioName;
        AudioClip audioClip = Resources.Load<AudioClip>(path);
        this.m_Sound.PlayOneShot(audioClip);
    }
}
