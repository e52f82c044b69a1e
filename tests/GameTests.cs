/*
 * Checks the game by loading the example's scenes and sending Player commands or direct engine
 * calls, then reading texts, positions, marks and saved prefs. The constructor resets the static
 * engine, input and prefs state. Start loads a scene and runs a few frames so that Start methods
 * have run. The helpers find objects by component or name, and they make, drag and place people at
 * world points
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using Xunit;

//The engine's state is static, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//What the game does, through the example's scenes and the stand-in's loop, then the rules they rest on
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one; DeleteAll also
    /// removes the prefs file, so no saved value carries from one test to the next
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        AudioListener.volume = 1;
        Input.mouseButton = false;
        Engine.quit = false;
        Engine.marks.Clear();
    }

    private static void Start(string scene)
    {
        Engine.Load(scene);
        // 0.1 seconds at the 0.02 step is five frames
        Engine.Run(0.1f);
    }

    private static void Command(string line)
    {
        Assert.True(Player.Command(line), line);
    }

    private static T Find<T>()
    {
        return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    private static GameObject Named(string name)
    {
        return Engine.objects.First(o => o.name == name);
    }

    private static string Text(string name)
    {
        return Named(name).GetComponent<TextMeshProUGUI>().text;
    }

    private static List<GameObject> People()
    {
        return Engine.objects.Where(o => o.GetComponent<Character>() != null).ToList();
    }

    //A person of a kind from the spawner's prefabs, ready to be dragged
    private static GameObject Person(int countType)
    {
        // The copy is added last to Engine.objects, and Engine.Mouse takes the last match, so a
        // press on it picks it over any spawned person beneath; (-2, 2) lies on the board
        GameObject person = Object.Instantiate(Find<Spawner>().humanPrefab[countType - 1], new Vector2(-2, 2), Quaternion.identity);
        Engine.Frame();
        return person;
    }

    private static void Drag(GameObject person, float x, float y)
    {
        Vector3 from = person.transform.position;
        // Invariant culture keeps the decimal point that Player's invariant parse expects
        Command(string.Create(System.Globalization.CultureInfo.InvariantCulture, $"drag {from.x} {from.y} {x} {y}"));
    }

    private static void Place(GameObject person)
    {
        Drag(person, Scenes.rightSpot.x, Scenes.rightSpot.y);
        Engine.Frame();
    }

    private static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.True(Vector2.Distance(expected, actual) < 0.1f, $"({actual.x}, {actual.y}) is not near ({expected.x}, {expected.y})");
    }

    [Fact]
    public void VolumeSliderSetsAndShowsTheVolume()
    {
        Start("MainMenu");
        Assert.Equal("1.0", Text("Volume Text"));
        Command("click SetValue 0.4");
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal("0.4", Text("Volume Text"));
    }

    [Fact]
    public void SavedVolumeIsAppliedWhenTheGameStartsAgain()
    {
        Start("MainMenu");
        Command("click SetValue 0.3");
        Command("click VolumeSave");
        // Reset so that only the saved value can bring it back to 0.3 when the menu is built again
        AudioListener.volume = 1;
        Start("MainMenu");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal("0.3", Text("Volume Text"));
    }

    [Fact]
    public void PlayRunsTheTransitionThenLoadsTheLevel()
    {
        Start("MainMenu");
        Command("click LoadLevel");
        Assert.Contains("Transition trigger Start", Engine.marks);
        // The click calls the method at once, with no frame; the scene is still MainMenu 0.8
        // seconds later and Level after another 0.2
        Command("wait 0.8");
        Assert.Equal("MainMenu", Engine.scene);
        Command("wait 0.2");
        Assert.Equal("Level", Engine.scene);
    }

    [Fact]
    public void DeleteHighScoreRemovesOnlyTheHighScore()
    {
        PlayerPrefs.SetFloat("HighScore", 30);
        PlayerPrefs.SetFloat("masterVolume", 0.5f);
        Start("MainMenu");
        Command("click DeletePrefs");
        Assert.Equal(-1, PlayerPrefs.GetFloat("HighScore", -1));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("masterVolume"));
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Start("MainMenu");
        Command("click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PeopleAreSpawnedWithinTheArea()
    {
        Start("Level");
        // The prefabs were taken out of Engine.objects, so only people in the scene are counted
        Assert.InRange(People().Count, 5, 10);
        Assert.All(People(), p => Assert.True(System.Math.Abs(p.transform.position.x) <= 6 && System.Math.Abs(p.transform.position.y) <= 4));
    }

    [Fact]
    public void NewPeopleComeWhenSixArePlaced()
    {
        Start("Level");
        int before = People().Count;
        for (int placed = 1; placed <= 7; placed++)
        {
            Place(Person(1));
            // Each Person adds one and each placing removes one, so the count holds for the first
            // five, rises by one with the sixth and by one again with the seventh
            Assert.Equal(before + System.Math.Max(placed - 5, 0), People().Count);
        }
    }

    [Fact]
    public void PeopleWalkToTheirWaypointsUntilTheTimeEnds()
    {
        Start("Level");
        GameObject person = People()[0];
        WalkingAround walk = person.GetComponent<WalkingAround>();
        Vector3 start = person.transform.position;
        walk.wayPoint = new Vector2(start.x + 3, start.y);
        Engine.Frame();
        // At speed 2, one 0.02 second frame moves 0.04 units toward the waypoint, straight to the
        // right
        Assert.InRange(person.transform.position.x - start.x, 0.01f, 0.05f);
        Assert.Equal(start.y, person.transform.position.y);
        //Within range of its waypoint it takes a new one
        walk.wayPoint = person.transform.position;
        Engine.Frame();
        Assert.NotEqual(person.transform.position.x, walk.wayPoint.x);
        // Once the 60 second round is over, a further second moves no one
        Command("wait 60");
        Vector3 end = person.transform.position;
        Command("wait 1");
        Assert.Equal(end, person.transform.position);
    }

    [Fact]
    public void AnimationFacesTheWayItWalksFreezesWhileDraggedAndStopsAtTheEnd()
    {
        Start("Level");
        List<float> speeds = People().Select(p => p.GetComponent<Animator>().speed).ToList();
        // The expected speeds lie from 0.5 to 1, the values given as minusSpeed and animSpeed, and
        // they are not all alike
        Assert.All(speeds, speed => Assert.InRange(speed, 0.5f, 1));
        Assert.True(speeds.Distinct().Count() > 1);
        GameObject person = Person(4);
        person.GetComponent<WalkingAround>().wayPoint = new Vector2(-100, 0);
        Command("wait 0.2");
        // Walking left leaves localScale.x at 1 and walking right flips it to -1
        Assert.Equal(1, person.transform.localScale.x);
        person.GetComponent<WalkingAround>().wayPoint = new Vector2(100, 0);
        Command("wait 0.2");
        Assert.Equal(-1, person.transform.localScale.x);
        // A press on the person and then a move of the pointer make one drag frame, after which
        // the test expects scale 1 and a frozen animator
        Player.Mouse(person.transform.position.x, person.transform.position.y, true);
        Player.Mouse(0, 0, true);
        Assert.Equal(1, person.transform.localScale.x);
        Assert.Equal(0, person.GetComponent<Animator>().speed);
        Player.Mouse(0, 0, false);
        Command("wait 60");
        Assert.All(People(), p => Assert.Equal(0, p.GetComponent<Animator>().speed));
    }

    [Fact]
    public void DraggingPicksUpMovesAndDropsAPerson()
    {
        Start("Level");
        GameObject person = Person(3);
        Player.Mouse(person.transform.position.x, person.transform.position.y, true);
        Assert.Equal(6, person.GetComponent<SpriteRenderer>().sortingOrder);
        Player.Mouse(3, -1, true);
        Near(new Vector2(3, -1), person.transform.position);
        Player.Mouse(3, -1, false);
        Assert.Equal(0, person.GetComponent<SpriteRenderer>().sortingOrder);
        Near(new Vector2(3, -1), person.transform.position);
    }

    [Fact]
    public void DroppedOutsideTheBoardGoesBack()
    {
        Start("Level");
        GameObject person = Person(3);
        // x 15 is outside the board's box, which ends at x 10, so the person is expected back at
        // (-2, 2)
        Drag(person, 15, 0);
        Near(new Vector2(-2, 2), person.transform.position);
    }

    [Fact]
    public void NoDraggingAfterSixtyOneSeconds()
    {
        Start("Level");
        //One spawned during the round is locked at the same time as those from the start
        Command("wait 30");
        GameObject late = Person(1);
        // Start's 0.1 seconds, the 30 and these 31 add up to just over 61 seconds since the load
        Command("wait 31");
        foreach (GameObject person in new[] { People()[0], late })
        {
            Vector3 start = person.transform.position;
            Drag(person, 3, -1);
            Assert.Equal(start, person.transform.position);
        }
    }

    [Fact]
    public void PlacingPlaysASoundScoresShowsTheCreditAndLeaves()
    {
        Start("Level");
        GameObject person = Person(2);
        Place(person);
        // The implicit bool is false once the end of a frame has destroyed the person
        Assert.False(person);
        Assert.Single(Engine.marks, mark => mark == "Sound1 played" || mark == "Sound2 played");
        Assert.Equal(-4, Find<Spawner>().missing);
        Assert.True(Named("Added Score").activeSelf);
        // Type 2's credit is 7, as in the theory below
        Assert.Equal("+ 7", Text("Added Score"));
        Command("wait 0.8");
        Assert.False(Named("Added Score").activeSelf);
    }

    [Theory]
    [InlineData(1, 10)]
    [InlineData(2, 7)]
    [InlineData(3, 4)]
    [InlineData(4, 2)]
    [InlineData(5, 10)]
    [InlineData(6, 1)]
    public void EachKindScoresItsCredit(int countType, float credit)
    {
        Start("Level");
        Place(Person(countType));
        Assert.Equal(credit, Find<Counter>().thisCount);
    }

    [Fact]
    public void HighScoreIsRaisedOnlyWhenBeatenAndKeptUntilDelete()
    {
        PlayerPrefs.SetFloat("masterVolume", 0.5f);
        PlayerPrefs.SetFloat("HighScore", 12);
        Start("Level");
        // 10 is below the saved 12, so the high score stays; adding 7 makes 17, which beats it
        Place(Person(1));
        Assert.Equal("10", Text("Score"));
        Assert.Equal("12", Text("High Score"));
        Place(Person(2));
        Assert.Equal("17", Text("Score"));
        Assert.Equal("17", Text("High Score"));
        // A reload starts the score at 0 and still shows the saved 17
        Start("Level");
        Assert.Equal("0", Text("Score"));
        Assert.Equal("17", Text("High Score"));
        // Unlike DeletePrefs in the menu, the Delete key is expected to remove masterVolume too
        Command("key Delete");
        Assert.Equal(-1, PlayerPrefs.GetFloat("HighScore", -1));
        Assert.Equal(-1, PlayerPrefs.GetFloat("masterVolume", -1));
    }

    [Fact]
    public void TimerCountsDownShowsTheLastSecondsAndEnds()
    {
        Start("Level");
        // With Start's 0.1 this makes 54.1 seconds, leaving 5.9 of 60, shown as 6; a second later
        // 4.9 shows as 5 and the big countdown appears
        Command("wait 54");
        Assert.Equal("6", Text("Timer"));
        Assert.False(Named("Big Countdown").activeSelf);
        Command("wait 1");
        Assert.Equal("5", Text("Timer"));
        Assert.Equal("  5", Text("Big Countdown"));
        Command("wait 5");
        Assert.Equal("END", Text("Big Countdown"));
        Assert.True(Find<Timer>().end);
    }

    [Fact]
    public void EndScreenShowsAfterTheTimeAndItsButtonsLoadTheScenes()
    {
        Start("Level");
        // At 60.9 seconds the end screen is still hidden, and at 61.1 it shows
        Command("wait 60.8");
        Assert.False(Named("Retry").activeSelf);
        Command("wait 0.2");
        Assert.True(Named("Retry").activeSelf && Named("Menu").activeSelf);
        Command("click RetryGame");
        Assert.Contains("Transition trigger Start", Engine.marks);
        Command("wait 1");
        Assert.Equal("Level", Engine.scene);
        Assert.False(Named("Retry").activeSelf);
        Command("click LoadMenu");
        Command("wait 1");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void WheelZoomsWithinTheBoundsAndTheCameraBoxFitsTheView()
    {
        Start("Level");
        Camera cam = Camera.main;
        Assert.Equal(12, cam.GetComponent<BoxCollider2D>().size.y);
        Assert.Equal(12 * 16 / 9f, cam.GetComponent<BoxCollider2D>().size.x, 3);
        Command("scroll 1");
        Assert.Equal(5, cam.orthographicSize);
        for (int i = 0; i < 5; i++)
        {
            Command("scroll 1");
        }
        // Five more steps from 5 would reach 0, but the test expects the size to stop at maxZoom
        // 3, and six steps back from 3 to stop at minZoom 8
        Assert.Equal(3, cam.orthographicSize);
        for (int i = 0; i < 6; i++)
        {
            Command("scroll -1");
        }
        Assert.Equal(8, cam.orthographicSize);
    }
}
