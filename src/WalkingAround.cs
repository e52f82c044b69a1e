using UnityEngine;

//This script is used in the wandering characters, making them go to one point to another point
public class WalkingAround : MonoBehaviour
{
    //This variable is for making the character can walk, so if the character has been picked is can't be walking again
    public bool walk;
    //This is the speed variable, one for the actual speed and for the configured one
    private float _speed;
    [SerializeField]
    private float speed;
    //The range on how so long the distance between character and the wanderin point for the character to decide to go the next wandering point
    [SerializeField]
    private float range;
    //This is the constrain how far the character can wander
    [SerializeField]
    private float maxX;
    [SerializeField]
    private float maxY;
    //This is the character wandering point
    public Vector2 wayPoint;
    //Getting the state if the game is end
    private Timer timer;

    private void Awake()
    {
        //Set a new destination right when the character is spawned, set the walk to true and change the speed
        SetNewDestination();
        // This is set in Awake, so walk is already true before Character can clear it on a drop.
        walk = true;
        // The float Random.Range accepts reversed bounds, so speed 3 gives a walking speed between
        // 1.8 and 3.
        _speed = Random.Range(speed, speed - 1.2f);
    }

    private void Start()
    {
        timer = GameObject.FindWithTag("Timer").GetComponent<Timer>();
    }

    private void Update()
    {
        //if the timer isn't end and the walk is true then run the code below 
        if (!timer.end && walk)
        {
            //The wandering will make the gameobject move to wandering position with the speed variable
            transform.position = Vector2.MoveTowards(transform.position, wayPoint, _speed * Time.deltaTime);
            //If the position is reached by calculating the distance with the range then set a new destination
            if (Vector2.Distance(transform.position, wayPoint) < range)
            {
                // MoveTowards never overshoots, so at the waypoint the distance is 0. With range
                // 0, the test 0 < 0 fails and the character stays there.
                SetNewDestination();
            }
        }
    }
    
    //This function is to calculate the new destination to move to
    private void SetNewDestination()
    {
        // The waypoint is drawn from a box centred on the world origin using this script's own
        // maxX and maxY, which are separate from the Spawner's bounds.
        wayPoint = new Vector2(Random.Range(-maxX, maxX), Random.Range(-maxY, maxY));
    }
}
