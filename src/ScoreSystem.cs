/*
 * Keeps two scores: gamePoints for the current run, and a lasting total under the PlayerPrefs key
 * points. It also keeps a per-car ownership flag, keyed by the car index as a string. Every point
 * award adds to both scores. Update awards distance points each time HUD_Game's distance has grown
 * by at least 10 m since the last award.
 */
using UnityEngine;

public class ScoreSystem : MonoBehaviour
{

    public static ScoreSystem instance;

    public bool inGame = true;
    private int gamePoints;
    public int roadWay;
    private int lastDistance;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (inGame)
        {
            if (HUD_Game.getInstance().distance - lastDistance >= 10)
            {
                addPoints();             
                // At most one award is made per frame, and lastDistance jumps to the current
                // distance, so a jump from 0 to 25 gives one award and the next comes at 35.
                lastDistance = HUD_Game.getInstance().distance;
            }
        }
    }

    public void addPoints()
    {
        int pointsToAdd = 0;

        // roadWay 1 gives 2 points; roadWay 2 gives 4 in lanes 1 and 2 and 2 elsewhere; any other
        // value gives 0.
        if (roadWay == 1)
        {
            pointsToAdd = 2;
            gamePoints += 2;
        }
        else if (roadWay == 2)
        {
            if (PlayerCar.getInstance().getLane() == 1 || PlayerCar.getInstance().getLane() == 2)
            {
                pointsToAdd = 4;
                gamePoints += 4;
            }
            else
            {
                pointsToAdd = 2;
                gamePoints += 2;
            }
        }
        saveUserPoints(pointsToAdd);
    }

    public void addOvertakePoints()
    {
        gamePoints += 8;
        saveUserPoints(8);
    }

    public void addOvertakePoints(int p)
    {
        gamePoints += p;
        saveUserPoints(p);
    }

    public static ScoreSystem getInstance()
    {
        return instance;
    }

    public int getGamePoints()
    {
        return gamePoints;
    }

    public void resetGamePoints()
    {
        gamePoints = 0;
    }

    public int getUserPoints()
    {
        return PlayerPrefs.GetInt("points", 0);
    }

    public void takeUserPoints (int points)
    {
        saveUserPoints(points);
    }

    public void saveUserPoints(int points)
    {
        // Adds the argument to the stored total, so a negative value deducts, as GarageUI.buy does
        // with a car's price.
        PlayerPrefs.SetInt("points", getUserPoints() + points);
    }

    public int getCar(int i)
    {
        // Returns 1 once saveCar has stored this index, and 0 otherwise.
        return PlayerPrefs.GetInt("" + i, 0);
    }

    public void saveCar(int i)
    {
        PlayerPrefs.SetInt("" + i, 1);
    }
    
    
}
