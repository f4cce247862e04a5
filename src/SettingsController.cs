/*
 * Sorts every active AudioSource found at Start into sounds (tagged Sound) or music (everything
 * else), applies the saved volumes, then hides its own object. Slider callbacks store the new
 * value in SaveController and, for volumes, apply it to the matching list at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public List<AudioSource> Musics;
    public List<AudioSource> Audios;

    // Start is called before the first frame update
    void Start()
    {
        AudioSource[] audios = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
        for (int i = 0; i < audios.Length; i++)
        {
            // Sources created after Start belong to neither list and keep their own volume.
            if (audios[i].gameObject.tag == "Sound")
                Audios.Add(audios[i]);
            else
                Musics.Add(audios[i]);
        }
        for (int i = 0; i < Musics.Count; i++)
            Musics[i].volume = SaveController.instance.ValueSettingsMusic;
        for (int i = 0; i < Audios.Count; i++)
            Audios[i].volume = SaveController.instance.ValueSettingsSounds;

        gameObject.SetActive(false);
    }

    public void ChangeSensetivity(Slider Slider)
    {
        // Only stored; nothing here applies sensitivity.
        SaveController.instance.ValueSettingsSensetivity = Slider.value;
    }

    public void ChangeMusicVolume(Slider Slider)
    {
        SaveController.instance.ValueSettingsMusic = Slider.value;
        for (int i = 0; i < Musics.Count; i++)
            Musics[i].volume = Slider.value;
    }

    public void ChangeSoundsVolume(Slider Slider)
    {        
        SaveController.instance.ValueSettingsSounds = Slider.value;
        for (int i = 0; i < Audios.Count; i++)
            Audios[i].volume = Slider.value;        
    }
}
