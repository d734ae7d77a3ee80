using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public bool enableSoundFX = true;
    public bool enableMusic = true;

    // Mutes or unmutes the background music, an AudioSource on the same object.
    public void toggleBGM()
    {
        enableMusic = !enableMusic;
        GetComponent<AudioSource>().mute = !enableMusic;
    }
}
