using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

//This script is used for the Menu
public class MainMenuController : MonoBehaviour
{
    //This text displays the value of the volume on the VolumeSlider
    [SerializeField]
    private TextMeshProUGUI volumeTextValue;
    //This is used for the transition between scenes
    [SerializeField]
    private Animator transition;

    //When the menu starts, the volume saved the last time is applied and displayed, else the volume stays as it is
    private void Start()
    {
        // With no saved value, the default is the current volume, so the first run keeps it and
        // only updates the text.
        SetValue(PlayerPrefs.GetFloat("masterVolume", AudioListener.volume));
    }

    //When the player moves the volumeSlider, this function will change the value to the slider value, and it's display on the volumeText
    public void SetValue(float volume)
    {
        // AudioListener.volume is global for the whole game and ranges from 0 to 1.
        AudioListener.volume = volume;
        // One decimal place, so 0.83 shows as "0.8".
        volumeTextValue.text = volume.ToString("0.0");
    }

    //And this will save it for the next time the player plays the game
    public void VolumeSave()
    {
        // The volume is stored only when this is called, not on each slider move.
        PlayerPrefs.SetFloat("masterVolume", AudioListener.volume);
    }

    //Every time the player presses the PlayButton it will run the coroutine, it will start the scene transition and after a certain time load a new level
    public void LoadLevel()
    {
        StartCoroutine(Transition());
    }

    //Every time the player presses the Delete High Score button it will run this, deleting the PlayerPrefs Key of High Score
    public void DeletePrefs()
    {
        // Only HighScore is removed here, unlike the Delete key in Counter, which clears every
        // key.
        PlayerPrefs.DeleteKey("HighScore");
    }

    //Exit the game, only usable when the game is builded
    public void Exit()
    {
        // Application.Quit does nothing in the editor.
        Application.Quit();
    }

    IEnumerator Transition()
    {
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Level");

    }
}
