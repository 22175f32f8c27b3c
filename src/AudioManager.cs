/*
 * Plays background music on this object's AudioSource. At start it picks a random clip from
 * audioGroup and restores the saved mute flag. Every CDTime seconds, Update asks CanPlay to start
 * another random clip once the source has gone quiet. IsJungle switches to a looping jungle clip
 * at full volume, and turning it off stops playback at volume 0.6 so random clips resume.
 * StopAudio and WinAudio both clear isCanPlay, and nothing in this class sets it back to true.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] audioGroup;
    public AudioClip jungleClip;
    public AudioClip winClip;
    AudioSource audioSource;
    bool isJungle = false;
    bool isCanPlay = true;

    /// <summary>
    /// timer starts equal to CDTime, so the very first Update already runs the CanPlay check.
    /// </summary>
    float timer = 5;
    float CDTime = 5;

    public bool Mute
    {
        get
        {
            return audioSource.mute;
        }
        set
        {
            audioSource.mute = value;
        }

    }

    public bool IsJungle
    {
        get
        {
            return isJungle;
        }
        set
        {
            // Returning on an unchanged value avoids restarting the jungle clip from the
            // beginning.
            if (isJungle == value)
            {
                return;
            }

            isJungle = value;
            if (value == true)
            {
                audioSource.volume = 1f;
                audioSource.Stop();
                audioSource.loop = true;
                audioSource.clip = jungleClip;
                audioSource.Play();
            }
            else
            {
                audioSource.volume = 0.6f;
                audioSource.Stop();
                audioSource.loop = false;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Random.Range with int bounds excludes the upper bound, so index falls in 0..Length-1.
        int index = Random.Range(0, audioGroup.Length);
        PlayAudio(audioGroup[index]);
        Mute = SaveLoad.LoadBool(SaveLoad.MuteKey, false);
    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;
        if (timer >= CDTime)
        {
            CanPlay();
            // timer is reset to 0 rather than reduced by CDTime, so any overshoot of the frame is
            // dropped.
            timer = 0;
        }
    }

    public void CanPlay()
    {
        if (!isCanPlay)
        {
            return;
        }

        if (isJungle)
        {
            return;
        }

        if (audioSource.isPlaying)
        {
            return;
        }
        else
        {
            int index = Random.Range(0, audioGroup.Length);
            PlayAudio(audioGroup[index]);
        }
    }

    void PlayAudio(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void StopAudio()
    {
        audioSource.Stop();
        isCanPlay = false;
    }

    public void WinAudio()
    {
        audioSource.Stop();
        isCanPlay = false;
        audioSource.loop = false;
        audioSource.clip = winClip;
        audioSource.Play();
    }


}
