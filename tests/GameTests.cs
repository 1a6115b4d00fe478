/*
 * Plays the game from its first run by feeding text commands to Program.command and reads results
 * back from Program.show screen text, PlayerPrefs, the loaded level name, scene objects and the
 * AndroidJavaObject call log. The constructor resets all of that shared static state and then
 * calls Program.start, so each test begins at MainMenu. Test parallelization is turned off because
 * every test reads and writes the same statics. The helpers chain commands: race goes from the
 * menu through the garage to a road type, and clearTraffic removes cars so that a test controls
 * what the player meets.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the example's levels and commands, from a first run at MainMenu.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Prefs, time scale, input, the call log and the random seed are all reset before
        // Program.start, so start sees a clean first run. The fixed seed makes traffic placement
        // repeat from run to run, which the tests that index traffic()[n] depend on.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.keysDown.Clear();
        Input.keysHeld.Clear();
        Input.touches.Clear();
        Input.acceleration = new Vector3(0, 0, 0);
        AndroidJavaObject.calls.Clear();
        Random.seed = 7;
        Program.start();
    }

    private static void play(params string[] commands)
    {
        // Commands run in the order given, so a later tap acts on whatever screen the earlier ones
        // led to.
        foreach (string command in commands)
        {
            Program.command(command);
        }
    }

    private static void race(string roadType)
    {
        // The first tap leaves MainMenu for Garage, the second leaves Garage for ChoosePlayScene,
        // and the road-type tap loads the race.
        play("tap button_play.png", "tap button_play.png", "tap " + roadType);
    }

    private static Enemy[] traffic()
    {
        return (Enemy[])Object.FindObjectsOfType(typeof(Enemy));
    }

    // Takes every traffic car but the one kept out of the race.
    private static void clearTraffic(Enemy kept = null)
    {
        foreach (Enemy car in traffic())
        {
            // With kept null, car == kept is false for every car, so all traffic is deactivated.
            car.gameObject.SetActive(car == kept);
        }
    }

    private static int points()
    {
        return ScoreSystem.getInstance().getGamePoints();
    }

    [Fact]
    public void mainMenuOwnsTheFirstCarAndAsksTheActivity()
    {
        // At start only car 0 is owned.
        Assert.Equal(1, ScoreSystem.getInstance().getCar(0));
        Assert.Contains("start", AndroidJavaObject.calls);
        play("tap button_more_games.png", "tap button_exit.png");
        Assert.Equal(new List<string> { "start", "moregames", "exit" }, AndroidJavaObject.calls);
        play("press escape");
        // Escape on the menu logs a second "exit" after start, moregames and exit.
        Assert.Equal("exit", AndroidJavaObject.calls[3]);
        play("tap button_play.png");
        Assert.Equal("Garage", Application.loadedLevelName);
    }

    [Fact]
    public void garageBrowsesBuysAndPicksACar()
    {
        play("tap button_play.png", "tap arrow_left.png");
        Assert.Contains("cars: Coupe\n", Program.show());
        play("tap arrow_right.png", "tap arrow_right.png");
        string screen = Program.show();
        Assert.Contains("cars: SUV\n", screen);
        // A locked car shows its 500 price and offers neither play nor buy.
        Assert.Contains("[lock.png] | 500", screen);
        Assert.DoesNotContain("[button_play.png]", screen);
        Assert.DoesNotContain("[button_buy.png]", screen);

        PlayerPrefs.SetInt("points", 600);
        // Stepping right and back left returns to the SUV so the screen picks up the new 600
        // balance; buying then leaves 600 - 500 = 100.
        play("tap arrow_right.png", "tap arrow_left.png", "tap button_buy.png");
        Assert.Equal(1, ScoreSystem.getInstance().getCar(1));
        Assert.Equal(100, PlayerPrefs.GetInt("points"));
        screen = Program.show();
        Assert.DoesNotContain("[lock.png]", screen);
        Assert.Contains("MONEY | 100", screen);

        play("tap button_play.png");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCar"));
        Assert.Equal("ChoosePlayScene", Application.loadedLevelName);
        play("tap one_way.png");
        Assert.NotNull(GameObject.Find("SUV").GetComponent<PlayerCar>());
    }

    [Fact]
    public void garageBackAndEscapeGoToTheMenu()
    {
        play("tap button_play.png", "tap button_back.png");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        play("tap button_play.png", "press escape");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void roadTypeLoadsItsRaceAndEscapeGoesBack()
    {
        race("one_way.png");
        Assert.Equal("GameScene_OneWay", Application.loadedLevelName);
        Assert.Equal(1, ScoreSystem.getInstance().roadWay);
        // Pause, menu, then play twice reaches ChoosePlayScene; escape from there returns to
        // Garage.
        play("tap pause.png", "tap button_menu.png", "tap button_play.png", "tap button_play.png", "press escape");
        Assert.Equal("Garage", Application.loadedLevelName);
        play("tap button_play.png", "tap two_way.png");
        Assert.Equal("GameScene_TwoWay", Application.loadedLevelName);
        Assert.Equal(2, ScoreSystem.getInstance().roadWay);
    }

    [Fact]
    public void drivingShowsSpeedAndDistanceAndEarnsPoints()
    {
        race("one_way.png");
        clearTraffic();
        // With the road empty, 60 frames give 10 m, and money follows distance / 10 * 2, which is
        // 2.
        play("run 60");
        Assert.Contains("MONEY | 2 | DISTANCE | 10 m | SPEED | 42 km/h", Program.show());
        Assert.Equal(2, PlayerPrefs.GetInt("points"));

        play("gas", "run 400");
        Assert.Contains("SPEED | 108 km/h", Program.show());
        play("lift", "run 700");
        // Road speed is negative; after lifting, it settles at about -35.
        Assert.Equal(-35f, Road.getInstance().speed, 0.1f);
        play("gas", "run 100", "brake", "run 100");
        // Braking after a short burst of gas brings speed back to within 0.4 of that level.
        Assert.InRange(Road.getInstance().speed, -35f, -34.6f);

        play("lift", "run 5000");
        // Past a kilometre, distance switches to km with two decimals.
        Assert.Matches(@"DISTANCE \| \d\.\d\d km", Program.show());
        int distance = HUD_Game.getInstance().distance;
        // Integer division drops the remainder: for example, 1234 m gives 123 * 2 = 246 points.
        Assert.Equal(distance / 10 * 2, points());
        Assert.Equal(points(), PlayerPrefs.GetInt("points"));
    }

    [Fact]
    public void passingACarAddsEightAndPassingCloseAddsFour()
    {
        race("one_way.png");
        Enemy[] cars = traffic();
        // A car moved 15 behind the player is counted as overtaken in one frame for 8 points. It
        // isn't counted again on the next frame.
        cars[0].transform.position = new Vector3(2, 0, -15);
        play("run 1");
        Assert.Equal(8, points());
        Assert.Contains("+8 OVERTAKE", Program.show());
        play("run 1");
        Assert.Equal(8, points());

        // A car level with the player at x 4.5 counts as a close pass, adding 4 for 12 in all.
        cars[1].transform.position = new Vector3(4.5f, 0, 0);
        play("run 1");
        Assert.Equal(12, points());
        Assert.Contains("+4 CLOSE OVERTAKE", Program.show());
        Assert.Equal(12, PlayerPrefs.GetInt("points"));
    }

    [Fact]
    public void twoWayDoublesPointsInTheOncomingLanes()
    {
        race("two_way.png");
        clearTraffic();
        // Tilting left for 8 frames moves the player into lane 2, where points are doubled.
        play("tilt -1", "run 8", "tilt 0");
        Assert.Equal(2, PlayerCar.getInstance().getLane());
        Assert.Contains("DOUBLE POINTS", Program.show());
        play("run 55");
        // 55 frames in lane 2 earn 4, twice the 2 that similar driving earns in a one-way lane.
        Assert.Equal(4, points());

        play("tilt 1", "run 8", "tilt 0", "run 60");
        Assert.Equal(3, PlayerCar.getInstance().getLane());
        // Back in lane 3, 60 frames add only 2 more.
        Assert.Equal(6, points());
    }

    [Fact]
    public void trafficSpawnsAheadRecyclesAndSlowsBehindAnother()
    {
        race("one_way.png");
        Enemy[] cars = traffic();
        Assert.Equal(4, cars.Length);
        float[] lanes = { -7, -2, 2, 7 };
        for (int i = 0; i < 4; i++)
        {
            // Lanes are numbered from 1, so lane n sits at lanes[n - 1] on x, and every car spawns
            // more than 30 ahead.
            Assert.Equal(lanes[cars[i].lane - 1], cars[i].transform.position.x);
            Assert.True(cars[i].transform.position.z > 30);
        }

        cars[3].transform.position = new Vector3(7, 0, -49);
        play("run 10");
        // A car left 49 behind is moved more than 430 ahead within 10 frames.
        Assert.True(cars[3].transform.position.z > 430);

        cars[0].transform.position = new Vector3(-7, 0, 30);
        cars[1].transform.position = new Vector3(-7, 0, 15);
        cars[2].transform.position = new Vector3(2, 0, 20);
        play("gas", "run 5");
        // cars[1] trails cars[0] in the same lane, while cars[2] runs alone; the trailing car is
        // expected to go 25 slower.
        Assert.Equal(cars[2].speed - 25, cars[1].speed, 0.01f);
        Assert.True(cars[2].speed > 29);
    }

    [Fact]
    public void roadPiecesKeepMovingAhead()
    {
        race("one_way.png");
        Road[] pieces = (Road[])Object.FindObjectsOfType(typeof(Road));
        Assert.Equal(2, pieces.Length);
        int moved = 0;
        for (int frame = 0; frame < 400; frame++)
        {
            float before = pieces[0].transform.position.z;
            play("run 1");
            // Moved counts frames in which the first piece jumps forward instead of sliding back
            // with the road.
            moved += pieces[0].transform.position.z > before ? 1 : 0;
            foreach (Road piece in pieces)
            {
                // Every piece stays between -101 and 100 on z.
                Assert.InRange(piece.transform.position.z, -101f, 100f);
            }
        }
        Assert.True(moved >= 1);
        Assert.True(pieces[0].transform.position.z != pieces[1].transform.position.z);

        // Three pieces stay 100 apart once the front one moves behind the last.
        RoadManager three = new GameObject("RoadManager").AddComponent<RoadManager>();
        // The extra manager borrows the scene manager's prefab so that it builds the same road
        // pieces.
        three.prefab = ((RoadManager[])Object.FindObjectsOfType(typeof(RoadManager)))[0].prefab;
        three.numberOfObjects = 3;
        three.recycleOffset = -100;
        play("run 400");
        List<float> z = new List<float>();
        foreach (Road piece in (Road[])Object.FindObjectsOfType(typeof(Road)))
        {
            // Only the three new pieces are measured; the scene's own two are skipped.
            if (piece != pieces[0] && piece != pieces[1])
            {
                z.Add(piece.transform.position.z);
            }
        }
        z.Sort();
        Assert.Equal(100f, z[1] - z[0], 1);
        Assert.Equal(100f, z[2] - z[1], 1);
    }

    [Fact]
    public void lowSpeedHitBlinksTheCarAndThrowsTheOtherBack()
    {
        race("one_way.png");
        Enemy car = traffic()[2];
        clearTraffic(car);
        // The car is put 8 behind the player in the x 2 lane while speed is still low, and the car
        // moves.
        car.transform.position = new Vector3(2, 0, -8);
        Transform player = PlayerCar.getInstance().transform;
        int lifts = 0;
        float nearest = 0;
        for (int frame = 0; frame < 150; frame++)
        {
            float before = player.position.y;
            play("run 1");
            // A blink is a frame where the player's y goes from 0 to 50; three of them are
            // expected in 150 frames.
            lifts += before == 0 && player.position.y == 50 ? 1 : 0;
            nearest = System.Math.Min(nearest, car.transform.position.z);
        }
        Assert.Equal(3, lifts);
        // The hit car is thrown back past z -50, and afterwards the player is active again and
        // back at y 0.
        Assert.True(nearest < -50);
        Assert.False(PlayerCar.getInstance().lowSpeedCrash);
        Assert.True(PlayerCar.getInstance().activePlayer);
        Assert.Equal(0, player.position.y);
    }

    [Fact]
    public void pauseStopsTimeAndSoundUntilResume()
    {
        race("one_way.png");
        AudioSource engine = HUD_Game.getInstance().audio;
        Assert.True(engine.isPlaying);
        play("tap pause.png");
        Assert.Equal(0, Time.timeScale);
        // Pausing sets time scale to 0 and stops the HUD engine sound; resuming restores both.
        Assert.False(engine.isPlaying);
        Assert.Contains("Game Paused", Program.show());
        play("tap button_resume.png");
        Assert.Equal(1, Time.timeScale);
        Assert.True(engine.isPlaying);
        Assert.DoesNotContain("Game Paused", Program.show());

        play("press escape");
        Assert.Contains("Game Paused", Program.show());
        play("tap button_menu.png");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Leaving for the menu from pause puts time scale back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void tiltSteersWithinTheRoad()
    {
        race("one_way.png");
        clearTraffic();
        Transform player = PlayerCar.getInstance().transform;
        play("tilt 0.5", "run 10");
        Assert.True(player.position.x > 5);
        play("tilt -1", "run 120");
        // A long full tilt stops the car between x -9 and -7, not beyond.
        Assert.InRange(player.position.x, -9f, -7f);
        play("tilt 0", "hold a", "run 30");
        // Holding a with no tilt leans the car, so its local z rotation rises above 0.02.
        Assert.True(player.localRotation.z > 0.02f);
    }

    [Fact]
    public void fadeGrowsTheTextInThenFadesItOut()
    {
        // A level named Fade is registered here: a 20-point text whose Fade may grow it to 40.
        Application.levels["Fade"] = () =>
        {
            GUIText title = new GameObject("Title").AddComponent<GUIText>();
            title.fontSize = 20;
            Fade fade = title.gameObject.AddComponent<Fade>();
            fade.text = title;
            fade.maxFontSize = 40;
        };
        Application.LoadLevel("Fade");
        play("run 1");
        GUIText text = Fade.getInstance().text;
        // After one frame the text is fully transparent until In is called.
        Assert.Equal(0, text.material.color.a);
        Fade.getInstance().In();
        float brightest = 0;
        int largest = 0;
        for (int frame = 0; frame < 200; frame++)
        {
            play("run 1");
            brightest = System.Math.Max(brightest, text.material.color.a);
            largest = System.Math.Max(largest, text.fontSize);
        }
        // Within 200 frames the text reaches full alpha and size 40, then ends transparent and
        // back at 20.
        Assert.True(brightest >= 1);
        Assert.Equal(40, largest);
        Assert.True(text.material.color.a <= 0);
        Assert.Equal(20, text.fontSize);
    }

    // Holds the gas past the low-speed limit, then puts a traffic car into the player's car.
    private static void crashAtSpeed()
    {
        Enemy car = traffic()[2];
        clearTraffic(car);
        // 250 frames of gas take the player past the low-speed limit; the car is then put 3 ahead
        // in the player's lane.
        play("gas", "run 250", "lift");
        car.transform.position = new Vector3(2, 0, 3);
        play("run 2");
    }

    [Fact]
    public void crashShowsTheOverlayThenRestartsOrGoesToTheMenu()
    {
        race("one_way.png");
        crashAtSpeed();
        Assert.False(PlayerCar.getInstance().activePlayer);
        PlayerCar.stop(30);
        // The crash leaves exactly one Explosion object.
        Assert.Single(Application.objects.FindAll(o => o.name == "Explosion"));
        play("run 40");
        Assert.DoesNotContain("gamebreak", AndroidJavaObject.calls);
        play("run 10");
        // The "gamebreak" call comes between 40 and 50 frames after the crash, and time stops with
        // it.
        Assert.Contains("gamebreak", AndroidJavaObject.calls);
        Assert.Equal(0, Time.timeScale);
        // The overlay shows the money won next to its menu and restart buttons.
        Assert.Contains("[transparent_screen.png] | Money Won: " + points() + " | [button_menu.png] | [button_restart.png]", Program.show());
        play("press escape");
        // Escape doesn't open the pause menu over the crash overlay.
        Assert.DoesNotContain("Game Paused", Program.show());

        play("tap button_restart.png", "run 1");
        Assert.Equal("GameScene_OneWay", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        // Restart reloads the same race with time running and money and distance back at 0.
        Assert.Contains("MONEY | 0 | DISTANCE | 0 m", Program.show());

        crashAtSpeed();
        play("run 50", "tap button_menu.png");
        // The menu button on the crash overlay also sets time scale back to 1.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }
}
