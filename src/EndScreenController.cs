using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//This script is used at the end screen of the game-board
public class EndScreenController : MonoBehaviour
{
    //This is the Objects that will be activated when the game is end, the retry and the go to menu buttons
    [SerializeField]
    private GameObject retry;
    [SerializeField]
    private GameObject toMenu;
    //This is used for the scene transition 
    [SerializeField]
    private Animator transition;

    private void Start()
    {
        // The buttons appear on a fixed 61 s delay, independent of Timer.end.
        StartCoroutine(GameEnded());
    }

    //This function is for the public button for the retry, the retry button
    public void RetryGame()
    {
        StartCoroutine(TransitionToRetry());
    }

    //This function is for the public button that will take the player to the game menu, the toMenu button
    public void LoadMenu()
    {
        StartCoroutine(TransitionToMenu());
    }

    IEnumerator GameEnded()
    {
        //After some certain time the objects will be activate so the player can see it
        yield return new WaitForSeconds(61);
        retry.SetActive(true);
        toMenu.SetActive(true);
    }

    IEnumerator TransitionToRetry()
    {
        //This enable the scene transition and then load the level scene
        transition.SetTrigger("Start");
        // The 0.9 s wait lets the "Start" transition play before loading. "Level" must be in the
        // build's scene list to load by name.
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Level");
    }

    IEnumerator TransitionToMenu()
    {
        //This enable the scene transition and then loads the MainMenu scene
        transition.SetTrigger("Start");
        // Same 0.9 s wait; "MainMenu" must also be in the build's scene list.
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("MainMenu");
    }
}
