using UnityEngine;

/// <summary>
/// Plays the button and shake clips through the AudioSource on its object.
/// </summary>
public class HTSound : MonoBehaviour {
    public AudioClip soundBtn;
    public AudioClip soundShake;
    public void playSoundBtn()
    {
        GetComponent<AudioSource>().PlayOneShot(soundBtn);
    }
    public void playShake()
    {
        GetComponent<AudioSource>().PlayOneShot(soundShake);
    }
}
