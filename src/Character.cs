using UnityEngine;

//This script is used for the human objects
public class Character : MonoBehaviour
{
    //This is the layer the script will check when it is spawned or drag in to another layer
    [SerializeField]
    private LayerMask whatIsRightSpot;
    //This is the position it will check
    [SerializeField]
    private Transform check;
    //This is the parent when the characters is counted
    private GameObject parent;
    //This is a script used to get the mouse state
    [SerializeField]
    private DragAndDrop dragAndDrop;
    //This is used to get the state of the wandering state
    [SerializeField]
    private WalkingAround walkingAround;
    //This is the counter the script adds the score to
    private Counter counter;
    //This object is the timer, and this script gets it's state
    private Timer timer;
    //This is getting the animationController state
    [SerializeField]
    private AnimationController animationController;
    //This is the spawner that is told when a character is picked
    [SerializeField]
    private Spawner spawner;
    //This is the count type, to say what kind of object it is
    [SerializeField]
    private int countType;

    //This script is used for randomizing the sound when the characters is droped right in the
    //Spot
    private int randomSound;
    //Then one randomized will play here
    private AudioSource sound1;
    private AudioSource sound2;

    //Check if the the script is on the rightSpot layer
    private bool onRightSpot()
    {
        // The returned Collider2D converts to true when any collider on the mask overlaps the 0.1
        // radius circle.
        return Physics2D.OverlapCircle(check.position, 0.1f, whatIsRightSpot);
    }

    private void Start()
    {
        //Valuing all of the references
        parent = GameObject.FindWithTag("Parent");
        // Each tag needs an active object carrying it. FindWithTag returns null when none is
        // found, and the GetComponent call on it then throws.
        timer = GameObject.FindWithTag("Timer").GetComponent<Timer>();
        counter = GameObject.FindWithTag("Counter").GetComponent<Counter>();
        spawner = GameObject.FindWithTag("Spawner").GetComponent<Spawner>();
        sound1 = GameObject.FindWithTag("Sound1").GetComponent<AudioSource>();
        sound2 = GameObject.FindWithTag("Sound2").GetComponent<AudioSource>();
    }

    /// <summary>
    /// wasOnMouse is true only for 0.1 s after a release, so scoring needs a drop onto the spot. A
    /// character that walks onto it on its own never scores.
    /// </summary>
    private void Update()
    {
        //If the it's on the rightSpot, and when it's not-onMouse and has been onMouse, it will run all of the code below
        if (onRightSpot() && !dragAndDrop.onMouse && dragAndDrop.wasOnMouse)
        {
            //Stop the animation and let it show the scale based from last axis it was when it was onMouse
            animationController.changeScale = false;
            //This is the randomizing sound's code
            randomSound = Random.Range(0, 2);
            // The int Random.Range excludes its upper bound, so randomSound is 0 or 1 and each
            // sound plays half the time.
            if(randomSound==0)
            {
                sound1.Play();
            }
            if (randomSound == 1)
            {
                sound2.Play();
            }
            //This tells the spawner a character was picked so it can spawn a new one
            spawner.missing += 1;
            //Make the object can't be dragged again
            dragAndDrop.canDrag = false;
            //Make the object cant wander again
            walkingAround.walk = false;
            //Change the parent of the characters so it will be in it's selected group
            transform.SetParent(parent.transform);
            //Change the person size
            Vector3 scale = transform.localScale;
            // Both axes are set to 27, which also removes the -1 facing sign. changeScale was
            // cleared above, so AnimationController does not flip it again.
            scale.x = 27;
            scale.y = 27;
            transform.localScale = scale;
            //Activate the countCredit
            counter.activate = true;
            //Starting the counting for each count type this character has
            if (countType == 1)
            {
                // Points per countType are 1:10, 2:7, 3:4, 4:2, 5:10 and 6:1. Any other value adds
                // nothing, yet activate is still set, so the last addedScore is shown again.
                counter.count1 += 10;
                counter.addedScore = 10;
            }
            if (countType == 2)
            {
                counter.count2 += 7;
                counter.addedScore = 7;
            }
            if (countType == 3)
            {
                counter.count3 += 4;
                counter.addedScore = 4;
            }
            if (countType == 4)
            {
                counter.count4 += 2;
                counter.addedScore = 2;
            }
            if (countType == 5)
            {
                counter.count5 += 10;
                counter.addedScore = 10;
            }
            if (countType == 6)
            {
                counter.count6 += 1;
                counter.addedScore = 1;
            }
            //All this work is done, and destroy the script gameobject it self
            Destroy(gameObject);
        }
    }
}
