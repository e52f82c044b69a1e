using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This script is for the characters walking animation
public class AnimationController : MonoBehaviour
{
    //This is to access the DragAndDrop script
    [SerializeField]
    private DragAndDrop dragAndDrop;
    //This is using a Tag Timer which the child is the Timer.cs script
    private Timer timer;
    //This is used for accessing the animator to configure various animation thing
    [SerializeField]
    private Animator anim;
    //This variable is for the configuration of the animations speed
    public float animSpeed;
    //This variable is to configure the random speed and direction of the animation
    public float minusSpeed;
    private float randomSpeed;
    private float previousPosition;
    //This is checking if the script is running, so if the script is running as a bomb it will not change it
    public bool changeScale;
    //Every time the position and the previous position is different change the characters axis to follow the direction
    private bool checkPos;

    private void Start()
    {
        //Configure variables
        changeScale = true;
        checkPos = true;
        //Configure the speed of the character animation with the random speeds
        randomSpeed = Random.Range(animSpeed, animSpeed - minusSpeed);
        // This speed goes to the Animator assigned in the inspector, since anim is only replaced
        // from GetComponent two lines below. The float Random.Range accepts the bounds in either
        // order, so animSpeed 1 and minusSpeed 0.3 give a speed between 0.7 and 1.
        anim.speed = randomSpeed;
        dragAndDrop = GetComponent<DragAndDrop>();
        anim = GetComponent<Animator>();
        timer = GameObject.FindWithTag("Timer").GetComponent<Timer>();
    }

    private void Update()
    {
        //If changeScale is true then run all of the following code, else it will stop the running of it
        if (changeScale)
        {
            //If the script is not picked then change animation it's speed to the randomSpeed, then change
            //the axis following the character's direction
            if (!dragAndDrop.onMouse)
            {
                anim.speed = randomSpeed;
                // Facing is chosen by comparing against the x saved up to 0.08 s earlier. Moving
                // left or standing still gives 1, moving right gives -1.
                if (previousPosition >= transform.position.x)
                {
                    // localScale is a struct, so it is copied, edited and assigned back as a
                    // whole.
                    Vector3 transformTemp = transform.localScale;
                    transformTemp.x = 1;
                    transform.localScale = transformTemp;
                }
                else
                {
                    Vector3 transformTemp = transform.localScale;
                    transformTemp.x = -1;
                    transform.localScale = transformTemp;
                }
                //This change the axis by calling the IEnumerator
                if (checkPos)
                {
                    // checkPos is false while a CheckingPos coroutine waits, so only one runs at a
                    // time.
                    StartCoroutine(CheckingPos());
                }

            }
            //If the object is onMouse then it will stop at the x axis 1 which the just the same animation
            if (dragAndDrop.onMouse)
            {
                anim.speed = 0;
                Vector3 transformTemp = transform.localScale;
                transformTemp.x = 1;
                transform.localScale = transformTemp;
            }
        }
        //If the changeScale is false then stop the animation
        if (!changeScale)
        {
            anim.speed = 0;
        }
        //if the timer is end then stop all actions by this
        if (timer.end)
        {
            // Nothing in this script sets changeScale back to true, so the animation stays frozen
            // from the next frame on.
            changeScale = false;
        }
    }

    //This is used for the characters axis changing, every time the CheckPos
    IEnumerator CheckingPos()
    {
        //Next time the coroutine is called the CheckPos will now be false until the something happens
        checkPos = false;
        //Saving the position
        previousPosition = transform.position.x;
        yield return new WaitForSeconds(0.08f);
        checkPos = true;
    }
}
