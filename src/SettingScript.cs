/*
 * Backs the settings panel. Start fills the resolution dropdown from Screen.resolutions and
 * preselects the entry matching the current resolution. The other methods are UI callbacks for
 * volume, quality, fullscreen and resolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;

public class SettingScript : MonoBehaviour
{
    public AudioMixer Mixer;
    private Resolution[] resolutions;
    public TMPro.TMP_Dropdown ResDropDown;

    public AudioSource ClickSource;

    // Start is called before the first frame update
    void Start()
    {
        resolutions = Screen.resolutions;

        ResDropDown.ClearOptions();

        List<string> options = new List<string>();

        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // Matching is by size only. If several entries share a size, such as different refresh
            // rates, the last one wins.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;

            }
        }
        ResDropDown.AddOptions(options);
        ResDropDown.value = currentResolutionIndex;
        ResDropDown.RefreshShownValue();
    }

    public void SetVolume(float Volume)
    {
        // Writes the exposed mixer parameter named Volume, passing the slider value through
        // unchanged.
        Mixer.SetFloat("Volume", Volume);
    }

    public void QualitySet(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    public void SetResolution(int ResIndex)
    {
        // ResIndex is a dropdown index and lines up with resolutions because the options were
        // added in the same order.
        Resolution resolution = resolutions[ResIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

}
