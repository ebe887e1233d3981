/*
 * Plays background music and sound effects through two AudioSources added to one GameObject. Clips
 * are loaded on first use from the sounds bundle and cached by name for both kinds. Init must be
 * called before playing, since it creates the sources and ties BGM pausing to the reward-ad
 * events. The on/off switch is kept in the game settings, and changing it restarts or stops the
 * music.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get 
        {            
            if (m_Instance == null)
            {
                // Created lazily as a component on GameManager's object, so the first access needs
                // GameManager.Instance; Init is not called here.
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }
    
    private Dictionary<SoundName, AudioClip> m_AudioClip_Dic = new Dictionary<SoundName, AudioClip>();

	public AudioListener m_AudioListener;
	/// <summary>
    /// 用于控制背景音乐
    /// 本身带有loop属性
    /// 播放时候使用 Play函数、暂停使用Pause函数、取消暂停使用Unpause函数、
    /// 更换其他音乐需使用stop停止原先播放音乐并使用play更换音乐
    /// interesting： audioSource(m_AudioSource_BGM)的isPlaying属性
    /// 当隐藏即调用gameObject.setActive(false)的时候返回false
    /// </summary>
	private AudioSource m_AudioSource_BGM;
    /// <summary>
    /// 用于普通音效控制的Audio source
    /// this one 切记不得带有loop属性
    /// 播放时候使用 playShot
    /// </summary>
	private AudioSource m_AudioSource_Effect;

	public void Init()
	{
        m_AudioListener = this.gameObject.AddComponent<AudioListener>();
        m_AudioSource_BGM = this.gameObject.AddComponent<AudioSource>();
        m_AudioSource_Effect = this.gameObject.AddComponent<AudioSource>();
        m_AudioSource_BGM.loop = true;
        m_AudioSource_Effect.playOnAwake = false;
        m_AudioSource_BGM.playOnAwake = false;

        //广告暂停音乐
        EventCentre.AddListener<PlayRewardArgs>(GameEventType.StartPlayReward, (x) =>
        {
            // Pauses while a reward ad plays; success or close resumes, so whichever of those
            // fires afterwards unpauses.
            PauseBGM(true);
        });
        EventCentre.AddListener<PlayRewardArgs>(GameEventType.PlayRewardSuc, (x) =>
        {
            PauseBGM(false);
        });
        EventCentre.AddListener(GameEventType.RewardClosed_Noargs, () =>
        {
            PauseBGM(false);
        });
    }

    /// <summary>
    /// 控制音乐开启
    /// </summary>
    public static bool IsOpenSound
    {
        get
        {
            // Defaults to true when the setting has never been saved.
            return GameDataManager.Instance._GameSettings.GetBool(GameSettingType.ToggleAudio, true);
        }
        set
        {
            GameDataManager.Instance._GameSettings.SetBool(GameSettingType.ToggleAudio, value);
            // Turning sound on replays the current clip; nothing plays if PlayBGM never set one.
            if (value)
                SoundManager.Instance.RestartBGM();
            else
                SoundManager.Instance.StopBGM();
        }
    }
    #region 播放控制
    /// <summary>
    /// 对音乐暂停进行回复
    /// </summary>
    public void RestartBGM()
    {
        if(null == this.m_AudioSource_BGM)
            return;
        if (null == this.m_AudioSource_BGM.clip)
            return;
        this.m_AudioSource_BGM.Play();
    }

    /// <summary>
    /// 对音乐进行暂停
    /// </summary>
    public void PauseBGM(bool isPause)
    {
        if (null == this.m_AudioSource_BGM)
            return;
        if (null == this.m_AudioSource_BGM.clip)
            return;

        if (isPause)
            this.m_AudioSource_BGM.Pause();
        else
            this.m_AudioSource_BGM.UnPause();
    }

    public void PlayBGM(SoundName SoundName)
    {
        if (null == this.m_AudioSource_BGM)
            return;
        // With sound off the clip is not switched, so turning sound on later replays the clip set
        // before, not this one.
        if (!IsOpenSound)
            return;
        AudioClip clip;

        if (!m_AudioClip_Dic.TryGetValue(SoundName, out clip))
        {
            clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_AudioClip_Dic.Add(SoundName, clip);
        }

        // Repeated calls with the clip already playing return here, so the track does not restart;
        // when paused or hidden, isPlaying is false and the clip is assigned and played again.
        if (this.m_AudioSource_BGM.isPlaying && this.m_AudioSource_BGM.clip == clip)
        {
            return;
        }

        this.m_AudioSource_BGM.clip = clip;
        this.m_AudioSource_BGM.Play();
    }

	public void PlayEffect(SoundName SoundName)
	{
        PlayEffect(SoundName, false);
	}
    public void PlayEffect(SoundName SoundName, bool loop)
    {
        if (!IsOpenSound)
            return;

        AudioClip clip;

        if (!m_AudioClip_Dic.TryGetValue(SoundName, out clip))
        {
            clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_AudioClip_Dic.Add(SoundName, clip);
        }
        // Effects share one source; PlayOneShot lets several overlap on it, and the loop flag is
        // then set on that shared source.
        this.m_AudioSource_Effect.PlayOneShot(clip);
        this.m_AudioSource_Effect.loop = loop;
    }

    /// <summary>
    /// 完全停止音乐，和暂停的区别就是unpause不能进行重启播放
    /// 需要play重启
    /// </summary>
    public void StopBGM()
    {
        this.m_AudioSource_BGM.Stop();
    }
    #endregion
}
