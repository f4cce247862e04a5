/*
 * Sets the sensitivity, music and sound sliders from the values held by SaveController when the
 * window starts; nothing here writes slider changes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindow : MonoBehaviour
{
    public Slider SliderSensetivity;

    public Slider SliderMusicVolume;

    public Slider SliderSoundsVolume;

    private void Start()
    {
        SliderSensetivity.value = SaveController.instance.ValueSettingsSensetivity;
        SliderMusicVolume.value = SaveController.instance.ValueSettingsMusic;
        SliderSoundsVolume.value = SaveController.instance.ValueSettingsSounds;
    }
}
