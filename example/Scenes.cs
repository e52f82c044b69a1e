/*
 * Builds the two scenes in code for Engine.Load, which runs the builder registered under the
 * scene's name after it drops the previous scene's objects. Each object made here joins
 * Engine.objects through the GameObject constructor. Add attaches components and fills their
 * fields by name through reflection. Objects meant to start unseen go through Hidden, and the
 * Level's nine people are taken out of the scene, so they serve only as the Spawner's prefabs that
 * Object.Instantiate copies
 */
using System.Reflection;
using UnityEngine;
using TMPro;

//This builds in code what Unity's MainMenu and Level scenes hold, and sets the scripts' fields as the Inspector would
public static class Scenes
{
    //The board's layer, that DragAndDrop's whatIsInside names, and the right spot's, that Character's whatIsRightSpot names
    public const int InsideLayer = 8;
    public const int RightSpotLayer = 9;
    public static readonly Vector2 rightSpot = new Vector2(8, -4);

    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("Level", Level);
    }

    private static void MainMenu()
    {
        Add<MainMenuController>(Make("Main Menu"), ("volumeTextValue", Text("Volume Text", "")), ("transition", Transition()));
    }

    private static void Level()
    {
        GameObject cam = Make("Main Camera", "MainCamera");
        // The Camera is made and handed to CameraZoom in one call; the MainCamera tag is what
        // Camera.main looks for, and Player's drag command needs it
        Add<CameraZoom>(cam, ("cam", Add<Camera>(cam, ("orthographicSize", 6f))), ("maxZoom", 3f), ("minZoom", 8f));
        Add<BoxCollider2D>(cam);

        GameObject big = Hidden(Text("Big Countdown", "").gameObject);
        GameObject timerObject = Make("Timer", "Timer", 0, 5);
        // The countdown text sits on the Timer object itself, so Screen prints it on that object's
        // line
        Timer timer = Add<Timer>(timerObject, ("startingTime", 60f), ("countdownText", Add<TextMeshProUGUI>(timerObject)),
            ("bigCountdownText", big.GetComponent<TextMeshProUGUI>()), ("bigCountdownGameObject", big));

        GameObject added = Hidden(Text("Added Score", "").gameObject);
        Add<Animator>(added);
        Add<Counter>(Make("Counter", "Counter"), ("timer", timer), ("score", Text("Score", "0")),
            ("highScore", Text("High Score", "0")), ("addedScoreGameObject", added));

        Make("Parent", "Parent");
        Add<AudioSource>(Make("Sound1", "Sound1"));
        Add<AudioSource>(Make("Sound2", "Sound2"));
        // Centred at the origin, the 20 by 12 box on the inside layer spans x from -10 to 10 and y
        // from -6 to 6
        Add<BoxCollider2D>(Make("Board", layer: InsideLayer), ("size", new Vector2(20, 12)));
        // The 3 by 3 spot at (8, -4) spans x 6.5 to 9.5 and y -5.5 to -2.5, inside the board
        Add<BoxCollider2D>(Make("Right Spot", "Untagged", rightSpot.x, rightSpot.y, RightSpotLayer), ("size", new Vector2(3, 3)));

        //Nine people, kept out of the scene, covering the six count types
        GameObject[] people = new GameObject[9];
        for (int i = 0; i < people.Length; i++)
        {
            // For i from 0 to 8 this gives types 1 to 6, then 1, 2 and 3 again, so the first six
            // entries hold one of each type
            int countType = i % 6 + 1;
            GameObject person = people[i] = Make("Person" + (i + 1) + " type" + countType);
            // Taken out before Load's Awake pass, a prefab gets no Awake, Start or Update, and
            // FindWithTag and Physics2D never see it
            Engine.objects.Remove(person);
            Add<SpriteRenderer>(person);
            Animator anim = Add<Animator>(person);
            Add<BoxCollider2D>(person);
            DragAndDrop drag = Add<DragAndDrop>(person, ("check", person.transform), ("whatIsInside", (LayerMask)(1 << InsideLayer)));
            WalkingAround walk = Add<WalkingAround>(person, ("speed", 2f), ("range", 0.5f), ("maxX", 6f), ("maxY", 4f));
            // Arguments are evaluated first, so AnimationController is added before Character;
            // each person's components end up in the order Transform, SpriteRenderer, Animator,
            // BoxCollider2D, DragAndDrop, WalkingAround, AnimationController, Character, the order
            // in which Send and Frame call them
            Add<Character>(person, ("whatIsRightSpot", (LayerMask)(1 << RightSpotLayer)), ("check", person.transform), ("dragAndDrop", drag),
                ("walkingAround", walk), ("countType", countType),
                ("animationController", Add<AnimationController>(person, ("dragAndDrop", drag), ("anim", anim), ("animSpeed", 1f), ("minusSpeed", 0.5f))));
        }
        Add<Spawner>(Make("Spawner", "Spawner"), ("spawn", 10f), ("maxX", 6f), ("maxY", 4f), ("humanPrefab", people));

        Add<EndScreenController>(Make("End Screen"), ("retry", Hidden(Text("Retry", "Retry").gameObject)),
            ("toMenu", Hidden(Text("Menu", "Menu").gameObject)), ("transition", Transition()));
    }

    private static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, int layer = 0)
    {
        GameObject o = new GameObject(name) { tag = tag, layer = layer };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    private static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    private static TextMeshProUGUI Text(string name, string text)
    {
        return Add<TextMeshProUGUI>(Make(name), ("text", text));
    }

    private static Animator Transition()
    {
        return Add<Animator>(Make("Transition"));
    }

    //Adds the component and sets its fields, private serialized ones too
    private static T Add<T>(GameObject o, params (string name, object value)[] fields) where T : Component, new()
    {
        T component = o.AddComponent<T>();
        foreach ((string name, object value) in fields)
        {
            // The field is looked up on T, so a misspelled name makes GetField return null and
            // SetValue throw a NullReferenceException
            typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }
}
