using UnityEngine;

/// <summary>
/// Plays the cube's sounds on its AudioSource: 0 walk, 1 jump, 2 drop, 3 burst.
/// </summary>
public class soundManager : MonoBehaviour
{
    public AudioClip[] clips;

    public void PlaySound(int index, float volume){
        GetComponent<AudioSource>().PlayOneShot(clips[index], volume);
    }
}
