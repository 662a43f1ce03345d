using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager Instance;

    public AudioClip[] sounds;

    void Awake () {
        Instance = this;
    }

    /// <summary>
    /// Plays the named clip at a point from an object of its own, removed once the clip has played.
    /// An empty or unknown name plays nothing.
    /// </summary>
    public void PlaySound(string soundName, Vector3 position, float volume, float minDistance)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == soundName)
            {
                GameObject soundObject = new GameObject(soundName);
                soundObject.transform.position = position;
                AudioSource source = soundObject.AddComponent<AudioSource>();
                source.clip = sounds[i];
                source.volume = volume;
                source.minDistance = minDistance;
                source.Play();
                Destroy(soundObject, sounds[i].length);
                return;
            }
        }
    }
}
