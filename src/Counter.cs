using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

//This script is used to core counting in the game, counting credits everytime a person is picked, and other different information
public class Counter : MonoBehaviour
{
    //This is the script timer
    [SerializeField]
    private Timer timer;
    //This is for the counting the gameobject's types in character
    public float count1;
    public float count2;
    public float count3;
    public float count4;
    public float count5;
    public float count6;
    //This a general count of the credit the player has accumulated
    public float thisCount;
    //This variable is for the added score on the screen at top right
    public float addedScore;
    //This will activate the addedScore on screen when it is true
    public bool activate;

    //Launcing the main credit display the player has on screen
    [SerializeField]
    private TextMeshProUGUI highScore;
    //Launcing the secondary credit display the player has on top right screen
    [SerializeField]
    private TextMeshProUGUI score;
    //This is used for displaying the variable addedScore to the screen, it needs the textTMP and gameObject
    private TextMeshProUGUI textAddedScore;
    //This the colllector so when the player pick the person, it's credit will be going here, so it will be displayed
    [SerializeField]
    private GameObject addedScoreGameObject;
    //This will be animating it
    private Animator addedScoreAnim;

    private void Start()
    {
        //Getting the state of the gameObject into it's proper component
        textAddedScore = addedScoreGameObject.GetComponent<TextMeshProUGUI>();
        addedScoreAnim = addedScoreGameObject.GetComponent<Animator>();
    }

    //This will delete all the saved playerPrefs if pressed the delete key
    private void Update()
    {
        // Update runs every frame. The "+ 0" format prints a literal "+ " and the rounded value,
        // so 7 shows as "+ 7".
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // DeleteAll also removes masterVolume saved by the main menu, not only HighScore.
            PlayerPrefs.DeleteAll();
        }
        //Getting this counts
        thisCount = count1 + count2 + count3 + count4 + count5 + count6;
        //Getting the added score displayed
        textAddedScore.text = addedScore.ToString("+ 0");
        //Increasing the score of each count types
        score.text = (count1 + count2 + count3 + count4 + count5 + count6).ToString("0");
        //If the this Count is higher than the PlayerPref High Score store on the player computer, then set the variable
        if (thisCount > PlayerPrefs.GetFloat("HighScore", 0))
        {
            // The high score is written whenever the running sum beats it. If the key is missing
            // and the sum is 0, nothing is stored and the display below falls back to thisCount.
            PlayerPrefs.SetFloat("HighScore", thisCount);
        }
        //Finally displaying the highscore code
        highScore.text = PlayerPrefs.GetFloat("HighScore", thisCount).ToString("0");


        //Activate the added credit coroutine
        if(activate)
        {
            // The coroutine clears activate before its first yield, so one pick starts one
            // coroutine. Two picks within 0.75 s overlap, and the earlier coroutine hides the text
            // early.
            StartCoroutine(Activate());
        }
    }

    //This is the coroutine to show the the added score to the credit on the screen for 0.75 seconds then hide it
    IEnumerator Activate()
    {
        addedScoreGameObject.SetActive(true);
        activate = false;
        yield return new WaitForSeconds(0.75f);
        addedScoreGameObject.SetActive(false);
    }
}
