/*
 * Plays sound effects by type. It picks a random source from the AudioSource array assigned to
 * that type in the inspector and prefers one that is not already playing, so overlapping hits can
 * sound together. A sound on/off flag gates all playback and is persisted in PlayerPrefs under
 * IsPlaySound. Init, not Awake, assigns Instance and loads the flag, so it has to run before
 * PlayAudio is used.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource[] EnemyBeHitDeadAudioArray;

    public bool IsPlaySound
    {
        get => _isPlaySound;
        set
        {
            _isPlaySound = value;
            PlayerPrefs.SetInt("IsPlaySound", _isPlaySound ? 1 : 0);
        }
    }

    public AudioSource[] PlayerBeHitDeadAudioArray;
    public AudioSource[] PlayerBeHitNoDeadAudioArray;
    public AudioSource[] WeaponCreateArrowAudioArray;
    public AudioSource[] WeaponCreateFireballAudioArray;
    public AudioSource[] WeaponCreateSpearAudioArray;
    public AudioSource[] WeaponHitBodyAudioArray;
    public AudioSource[] WeaponHitHeadAudioArray;
    public AudioSource[] FireballHit;

    public static AudioManager Instance { get; private set; }

    private bool _isPlaySound;


    public void Init()
    {
        Instance = this;
        // A missing key defaults to 1, so sound starts enabled on a first run.
        _isPlaySound = PlayerPrefs.GetInt("IsPlaySound", 1) == 1;
    }

    public void PlayAudio(AudioPlayType type)
    {
        // With sound off, no source is chosen or played.
        if (!IsPlaySound)
        {
            return;
        }

        AudioSource[] audioSources;
        switch (type)
        {
            case AudioPlayType.EnemyBeHitDead:
                audioSources = EnemyBeHitDeadAudioArray;
                break;
            case AudioPlayType.PlayerBeHitDead:
                audioSources = PlayerBeHitDeadAudioArray;
                break;
            case AudioPlayType.PlayerBeHitNoDead:
                audioSources = PlayerBeHitNoDeadAudioArray;
                break;
            case AudioPlayType.WeaponCreateArrow:
                audioSources = WeaponCreateArrowAudioArray;
                break;
            case AudioPlayType.WeaponCreateFireball:
                audioSources = WeaponCreateFireballAudioArray;
                break;
            case AudioPlayType.WeaponCreateSpear:
                audioSources = WeaponCreateSpearAudioArray;
                break;
            case AudioPlayType.WeaponHitBody:
                audioSources = WeaponHitBodyAudioArray;
                break;
            case AudioPlayType.WeaponHitHead:
                audioSources = WeaponHitHeadAudioArray;
                break;
            case AudioPlayType.FireballHit:
                audioSources = FireballHit;
                break;
            default:
                Debug.LogError("No Audio Type:" + type);
                return;
        }

        var audioLen = audioSources.Length;
        // Random.Range with ints excludes the maximum, so a three-source array yields indices 0 to
        // 2.
        var index = Random.Range(0, audioLen);
        var count = 0;
        // Rerolls while the chosen source is busy and gives up after eleven rerolls; if every pick
        // was playing, Play restarts the last one picked.
        while (audioSources[index].isPlaying)
        {
            index = Random.Range(0, audioLen);
            count++;
            if (count > 10)
            {
                break;
            }
        }

        audioSources[index].Play();
    }
}
