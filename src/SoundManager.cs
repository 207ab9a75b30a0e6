/*
 * Plays speech and one-shot clips by index, each on a new object with its own AudioSource, which
 * is destroyed after three seconds.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum Sounds
    {
        WarriorDeath1,
        WarriorDeath2,
        WarriorKill1,
        WarriorKill2,
        WarriorMovement1,
        WarriorMovement2,
        WarriorTaunt1,
        WarriorTaunt2
    }

    public static SoundManager Instance;

    [SerializeField] private AudioClip[] speechClips = new AudioClip[0];
    [SerializeField] private AudioClip[] audioShots = new AudioClip[0];

    void Awake()
    {
        Instance = this;
    }

    public void PlaySpeechSound(Sounds sound, Vector3 position, Transform parent)
    {
        // The enum's position picks the clip, so speechClips must follow the order of Sounds;
        // WarriorKill1 plays speechClips[2].
        Play(sound.ToString(), Clip(speechClips, (int)sound), position, parent);
    }

    public void PlayAudioShot(int shot)
    {
        Play("AudioShot" + shot, Clip(audioShots, shot), transform.position, transform);
    }

    private static AudioClip Clip(AudioClip[] clips, int index)
    {
        // An index past the end gives a null clip, so the source plays nothing.
        return index < clips.Length ? clips[index] : null;
    }

    private void Play(string soundName, AudioClip clip, Vector3 position, Transform parent)
    {
        AudioSource source = new GameObject(soundName).AddComponent<AudioSource>();
        source.transform.position = position;
        source.transform.SetParent(parent);
        source.clip = clip;
        source.Play();
        // A clip longer than three seconds is cut off when its object is destroyed.
        Destroy(source.gameObject, 3f);
    }
}
