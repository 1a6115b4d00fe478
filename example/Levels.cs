/*
 * Registers a builder for each level name in Application.levels; Application.frame runs the
 * builder when LoadLevel takes effect, then sends Awake and Start to what it made. Each builder
 * creates the level's objects and sets the component fields a scene would hold. Both game scenes
 * share race, which builds the road, the player's car chosen in PlayerPrefs, the screens and four
 * lanes of traffic, each lane with its own EnemyManager and prefab.
 */
using UnityEngine;

/// <summary>
/// The engine's part of the levels: each is built with its objects' inspector values, as a scene
/// load would, under the name the scripts load.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Must run before the first frame that loads a level, because frame looks the name up with the
    /// dictionary indexer, which throws KeyNotFoundException for a name not registered here.
    /// </summary>
    public static void register()
    {
        Application.levels["MainMenu"] = mainMenu;
        Application.levels["Garage"] = garage;
        Application.levels["ChoosePlayScene"] = () => new GameObject("ChoosePlayScene").AddComponent<ChoosePlayScene>();
        // The first argument becomes ScoreSystem.roadWay and the second is the speed of lanes 1
        // and 2, so the one-way level gives all four lanes 30 and the two-way level gives lanes 1
        // and 2 -40.
        Application.levels["GameScene_OneWay"] = () => race(1, 30);
        Application.levels["GameScene_TwoWay"] = () => race(2, -40);
    }

    private static void mainMenu()
    {
        new GameObject("MainMenu").AddComponent<MainMenu>();
        new GameObject("ScoreSystem").AddComponent<ScoreSystem>().inGame = false;
    }

    private static void garage()
    {
        new GameObject("GarageUI").AddComponent<GarageUI>();
        new GameObject("ScoreSystem").AddComponent<ScoreSystem>().inGame = false;
        // One bare object per car name, so GameObject.Find can find each model by its name.
        foreach (string car in Vehicles.vehicle)
        {
            new GameObject(car);
        }
    }

    /// <summary>
    /// Lanes 1 and 2 drive at oncomingSpeed, lanes 3 and 4 ahead at 30. Each lane's traffic starts
    /// further ahead than the last, so that no spawn is blocked by another.
    /// </summary>
    private static void race(int roadWay, float oncomingSpeed)
    {
        new GameObject("ScoreSystem").AddComponent<ScoreSystem>().roadWay = roadWay;

        GameObject road = prefab("Road");
        road.AddComponent<Road>();
        RoadManager roadManager = new GameObject("RoadManager").AddComponent<RoadManager>();
        roadManager.prefab = road.transform;
        roadManager.numberOfObjects = 2;
        roadManager.recycleOffset = -100;

        // PlayerPrefs gives 0 when no car has been saved, which picks Pickup_Truck; a saved value
        // outside 0 to 4 makes the array index throw IndexOutOfRangeException.
        GameObject car = new GameObject(Vehicles.vehicle[PlayerPrefs.GetInt("PlayerCar", 0)]);
        car.tag = "Player";
        car.transform.position = new Vector3(2, 0, 0);
        car.AddComponent<Collider>().size = new Vector3(1.8f, 4, 4);
        car.AddComponent<Rigidbody>();
        PlayerCar player = car.AddComponent<PlayerCar>();
        player.wheelFrontLeft = new GameObject("WheelFrontLeft").transform;
        player.wheelFrontRight = new GameObject("WheelFrontRight").transform;
        player.wheelRearLeft = new GameObject("WheelRearLeft").transform;
        player.wheelRearRight = new GameObject("WheelRearRight").transform;
        player.explosion = prefab("Explosion");
        GameObject crashScreen = new GameObject("CrashScreen");
        crashScreen.AddComponent<AudioSource>();
        player.crashScreen = crashScreen.AddComponent<CrashScreen>();

        GameObject hud = new GameObject("HUD");
        hud.AddComponent<AudioSource>().Play();
        hud.AddComponent<HUD_Game>();
        new GameObject("PauseScreen").AddComponent<PauseScreen>();

        for (int lane = 1; lane <= 4; lane++)
        {
            GameObject traffic = prefab("Traffic" + lane);
            traffic.tag = "enemy";
            Enemy enemy = traffic.AddComponent<Enemy>();
            enemy.lane = lane;
            enemy.speed = lane <= 2 ? oncomingSpeed : 30;
            traffic.AddComponent<Rigidbody>();
            traffic.AddComponent<Collider>().size = new Vector3(2.4f, 4, 4);
            EnemyManager enemyManager = new GameObject("EnemyManager" + lane).AddComponent<EnemyManager>();
            enemyManager.prefab = traffic.transform;
            enemyManager.lane = lane;
            // Lane 1 starts at z 40, lane 2 at 170, lane 3 at 300 and lane 4 at 430.
            enemyManager.startPosition = new Vector3(0, 0, 40 + 130 * (lane - 1));
        }
    }

    // An object kept out of the level until it is instantiated.
    private static GameObject prefab(string name)
    {
        GameObject o = new GameObject(name);
        // The constructor has just added the object to the level. Taking it out keeps Find,
        // FindObjectsOfType, frames and physics from seeing it, while copies made from it by
        // Instantiate still join the level.
        Application.objects.Remove(o);
        return o;
    }
}
