using UnityEngine;

/// <summary>
/// Marks the object whose AudioSource plays the music.
/// </summary>
public class Soundtracks : MonoBehaviour {
}
