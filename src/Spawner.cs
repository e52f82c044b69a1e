using UnityEngine;

//This script is used for the wandering characters, spawning them at the start and spawning a new one when one is picked
public class Spawner : MonoBehaviour
{
    //This is configuring the random spawned characters and how many it will spawn, make sure the spawn constrain is a minimum of four
    public float spawn;
    private float _spawn;
    //This is the character destroyed count, when the character is picked
    public float missing;
    //This is the character that will be spawned
    public GameObject[] humanPrefab;
    //This is the variable for random position for the character
    private Vector2 randomPos;
    //This is the constrain for the outside layout of spawning character
    [SerializeField]
    private float maxX;
    [SerializeField]
    private float maxY;

    /// <summary>
    /// _spawn is a float between spawn - 5 and spawn. The loop spawns its rounded-up count, so
    /// spawn 12 giving 8.3 spawns 9 characters.
    /// </summary>
    private void Awake()
    {
        //Randoming the spawned number between the configured spawn and 5 less than it
        _spawn = Random.Range(spawn, spawn - 5);
    }

    private void Start()
    {
        //Spawning it out and start configuring the missing number on -5
        for (int i = 0; i < _spawn; i++)
        {
            // Random.Range(0, 9) picks 0 to 8, so humanPrefab needs at least nine entries.
            SpawnObjectAtRandom();
        }
        // Starting at -5, picks one to five only raise missing to 0. The sixth pick reaches 1, and
        // only an exact 1 triggers a respawn.
        missing = -5;
    }

    private void Update()
    {
        //Respawning the character when it is picked
        if (missing == 1)
        {
            // Resetting to 0 after spawning makes each later pick respawn exactly one character.
            SpawnObjectAtRandom();
            missing = 0;
        }
    }

    //This function is for spawn the character, it will randomize the character type and the position
    private void SpawnObjectAtRandom()
    {
        //Randomile the count type, changing only the character type (not the object type)
        int randomIndex = Random.Range(0, 9);
        //Random generates the position based from the wonder area and the max position constrain
        randomPos = new Vector2(Random.Range(-maxX, maxX), Random.Range(-maxY, maxY));
        //Creating the object as a clone
        Instantiate(humanPrefab[randomIndex], randomPos, Quaternion.identity);
    }
}
