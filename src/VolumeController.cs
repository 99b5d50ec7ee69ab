/*
 * Converts linear slider values to decibels with 20 × log10 and writes them to the Master and
 * Music exposed parameters of masterMixer.
 */
using UnityEngine;

using UnityEngine.Audio;

public class VolumeController : MonoBehaviour
{
    public AudioMixer masterMixer;

    public void SetLevelMaster (float sliderValue)
    {
        Debug.Log("SliderValue Master: " + sliderValue);
        // For example, 1 gives 0 dB and 0.1 gives -20 dB.
        masterMixer.SetFloat("Master", Mathf.Log10(sliderValue) * 20);
    }

    public void SetLevelMusic(float sliderValue)
    {
        Debug.Log("Music level before maths: " + sliderValue);
        
        sliderValue = Mathf.Log10(sliderValue) * 20;

        Debug.Log("SliderValue Music: " + sliderValue);
        masterMixer.SetFloat("Music", sliderValue);
    }
}
