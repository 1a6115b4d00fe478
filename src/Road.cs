/*
 * Scrolls the road along z by speed each frame and turns screen touches into speed changes. Speed
 * is negative, so a more negative value is faster. Touches on the right half accelerate toward
 * PlayerCar.topSpeed, touches on the left half brake back toward defaultSpeed, and with no touch
 * and no pause the speed drifts back to the default. Each branch also sets
 * PlayerCar.speedingState, which drives the pitch tilt.
 */
using UnityEngine;

public class Road : MonoBehaviour
{

    public static Road instance;
    private int screenWidth;
    public float speed = -35.0f;
    public static float defaultSpeed = -35.0f;
    public float enemySpeedAdjust = 0.0f;

    public static Road getInstance()
    {
        return instance;
    }

    void Awake()
    {
        Application.targetFrameRate = 150;
        instance = this;

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, 0, speed * Time.deltaTime);

        if (speed < defaultSpeed)
        {
            // This is the speed beyond the default, so a speed of -50 gives -15; at or below the
            // default it is 0.
            enemySpeedAdjust = speed + (Mathf.Abs(defaultSpeed));
        }
        else
        {
            enemySpeedAdjust = 0;
        }

        // These speed steps are not scaled by deltaTime, so the timeScale check is what keeps
        // touches from changing speed while paused.
        if (PlayerCar.getInstance().activePlayer && Time.timeScale == 1.0f)
        {
            screenWidth = Screen.width / 2;

            // Changes apply per frame and per touch, so two right-side touches accelerate twice as
            // fast.
            for (int i = 0; i < Input.touchCount; i++)
            {

                if (Input.GetTouch(i).position.x >= screenWidth)
                {
                    if (speed > PlayerCar.getInstance().topSpeed)
                    {
                        PlayerCar.speedingState = 1;
                        speed -= PlayerCar.getInstance().acceleration;

                    }
                }
                else
                {
                    if (speed < defaultSpeed)
                    {
                        PlayerCar.speedingState = -1;
                        speed += PlayerCar.getInstance().brakeSpeed;
                    }

                }
            }
            if (Input.touchCount == 0)
            {
                if (!PauseScreen.getInstance().paused)
                {
                    PlayerCar.speedingState = 0;
                    if (speed < defaultSpeed)
                    {
                        speed += PlayerCar.decceleration;
                    }
                }

            }
        }
    }
}
