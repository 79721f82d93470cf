/*
 * Enables the editor's music source unless the prefixed "MusicVolume" pref is 0. A missing pref is
 * created as 1.
 */
using UnityEngine;

public class VoxelEditorMenuHandler : MonoBehaviour {

    public AudioSource musicSource;

    void Start()
    {
        if (!PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "MusicVolume"))
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "MusicVolume", 1);
            musicSource.enabled = true;
        }
        else if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "MusicVolume") == 0)
        {
            musicSource.enabled = false;
        }
        else
        {
            musicSource.enabled = true;
        }
    }
}
