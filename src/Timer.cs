using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

//This is used for the main timer
public class Timer : MonoBehaviour
{
    public bool end;
    //Making the variable current time, the starting time and the location where the current time will be displayed 
    private float currentTime;
    public float startingTime;
    [SerializeField]
    private TextMeshProUGUI countdownText;
    [SerializeField]
    private TextMeshProUGUI bigCountdownText;
    [SerializeField]
    private GameObject bigCountdownGameObject;
    private bool count = true;


    void Start()
    {
        //The current time variable will be the same value as starting time variable
        currentTime = startingTime;
    }

    // Update is called once per frame
    void Update()
    {
        //Start the timer
        if (count)
        {
            //The current time variable will be go subtrated by by a second, so the time will run out
            currentTime -= 1 * Time.deltaTime;
        }

        //When the countdown is to a certain time, then activate the timer running above all timer
        if(currentTime <= 5)
        {
            // The large countdown appears at 5 s or less and is never hidden here.
            bigCountdownGameObject.SetActive(true);
        }
        //It will display two space then the current time variable which the players sees
        if(currentTime > 0)
        {
            // This text updates only while time remains, so "END" written below is not overwritten
            // afterwards. "  0" gives two spaces and the rounded value, so 4.6 shows as "  5".
            bigCountdownText.text = currentTime.ToString("  0");
        }
        //It will display the subtrated current time
        countdownText.text = currentTime.ToString("0");

        //When the current time variable is 0 or lower, the time has run out
        //and the bigger timer will say END, count will be false and the end will be active for the rest of the scripts
        if(currentTime <= 0)
        {
            // With count false, currentTime stops at its first non-positive value. This block then
            // repeats every frame with the same result.
            count = false;
            // end stays true for the rest of the scene, and AnimationController and WalkingAround
            // read it every frame.
            end = true;
            bigCountdownText.text = "END";
        }
    }
}
