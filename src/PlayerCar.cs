/*
 * Controls the player's car, which stays at a fixed z while the road moves past it. Each frame,
 * Update runs crash drift once the car is inactive, wheel spin from Road's speed, the
 * double-points notice, backward and sideways raycasts that score overtakes of colliders tagged
 * enemy, the low-speed respawn blink, pitch and steering tilt, and sideways movement from the
 * accelerometer kept within x -8 to 7.8. Road sets the static speedingState that drives the pitch
 * tilt. The static stop method ends the run: it spawns the explosion, stops control and shows the
 * crash screen.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour
{
    public static PlayerCar instance;

    public int lane;

    /// <summary>
    /// Road sets this each frame: 1 while accelerating, -1 while braking, 0 when nothing touches
    /// the screen.
    /// </summary>
    public static int speedingState;

    public static float startZ;

    public bool lowSpeedCrash;
    private int respawnTimes;
    private int respawnCounts;
    private bool doublePoints;

    public float topSpeed = -90.0f;
    public float acceleration = 0.15f;
    public float brakeSpeed = 0.4f;
    public static float decceleration = 0.08f;
    public static float overtakeDistance = 20.0f;
    public static float overtakeSideDistance = 2.2f;
    public static float raycastForward = 4.0f;
    private static float crashSpeed;

    public Transform wheelFrontLeft, wheelFrontRight, wheelRearLeft, wheelRearRight;
    private bool exploded;

    public GameObject explosion;

    public bool activePlayer = true;
    public CrashScreen crashScreen;
    public void Awake()
    {
        instance = this;
        activePlayer = true;
        crashSpeed = 0;
        // simulateSteeringPhysics pins the car to this starting z every frame.
        startZ = transform.position.z;
    }

    public static PlayerCar getInstance()
    {
        return instance;
    }

    private void Update()
    {
        if (!activePlayer)
        {
            crash();
        }

        spinWheels();

        // When roadWay is 2, ScoreSystem gives double distance points in lanes 1 and 2. The notice
        // shows once on entering those lanes and is re-armed only on reaching lane 3 or 4, so the
        // -1 gap positions neither show it nor re-arm it.
        if (ScoreSystem.getInstance().roadWay == 2)
        {
            if (!doublePoints)
            {
                if (getLane() == 1 || getLane() == 2)
                {
                    HUD_Game.getInstance().FadeIn("DOUBLE POINTS");
                    doublePoints = true;
                }
            }
            else if (getLane() == 3 || getLane() == 4)
            {
                doublePoints = false;
            }
        }

        // All rays start at height 1: one from the car's centre and two offset one unit to each
        // side.
        var raycastPosFront = new Vector3(transform.position.x, 1.0f, transform.position.z);
        var raycastPosLeft = new Vector3(transform.position.x - 1, 1.0f, transform.position.z);
        var raycastPosRight = new Vector3(transform.position.x + 1, 1.0f, transform.position.z);

        var forwardMod = transform.TransformDirection(Vector3.forward);
        var leftMod = transform.TransformDirection(Vector3.left);
        var rightMod = transform.TransformDirection(Vector3.right);

        RaycastHit hit;
        // These rays point backward, up to overtakeDistance, so a car counts once it is behind the
        // player; the right ray is only cast when the left one hits nothing at all.
        if (Physics.Raycast(raycastPosLeft, -forwardMod, out hit, overtakeDistance))
        {
            if (hit.collider.tag == "enemy")
            {
                HUD_Game.getInstance().FadeIn();
                ScoreSystem.getInstance().addOvertakePoints();

                // Retagging marks the car as scored, so later rays, rear or side, pass it over.
                hit.collider.tag = "Player";
            }
        }
        else if (Physics.Raycast(raycastPosRight, -forwardMod, out hit, overtakeDistance))
        {
            if (hit.collider.tag == "enemy")
            {
                HUD_Game.getInstance().FadeIn();
                ScoreSystem.getInstance().addOvertakePoints();
                hit.collider.tag = "Player";

            }
        }

        RaycastHit hitSideLeft;
        // The || short-circuits, so when the left ray hits, the right one is never cast.
        // hitSideRight must then already hold a default with a null collider, which is why both
        // branches check collider for null.
        RaycastHit hitSideRight = default(RaycastHit);

        if (Physics.Raycast(raycastPosFront, leftMod, out hitSideLeft, overtakeSideDistance) || Physics.Raycast(raycastPosFront, rightMod, out hitSideRight, overtakeSideDistance))
        {
            if (hitSideLeft.collider != null && hitSideLeft.collider.tag == "enemy")
            {
                HUD_Game.getInstance().FadeIn("+4 CLOSE OVERTAKE");
                ScoreSystem.getInstance().addOvertakePoints(4);
                hitSideLeft.collider.tag = "Player";
            }
            if (hitSideRight.collider != null && hitSideRight.collider.tag == "enemy")
            {
                HUD_Game.getInstance().FadeIn("+4 CLOSE OVERTAKE");
                ScoreSystem.getInstance().addOvertakePoints(4);
                hitSideRight.collider.tag = "Player";

            }
        }

        // Respawn runs before the steering step, and that step keeps y while lowSpeedCrash is set,
        // so the raised height survives the frame.
        if (lowSpeedCrash == true)
        {
            playerRespawn();
        }

        simulateAccelerationPhysics();
        simulateSteeringPhysics();

        // Outside the road edges the car is pushed back at 2 units per second; the accelerometer
        // steering below only applies while x lies within -8 to 7.8.
        if (transform.position.x < -8.0f)
        {
            transform.Translate(2.0f * Time.deltaTime, 0, 0);
        }
        else if (transform.position.x > 7.8f)
        {
            transform.Translate(-2.0f * Time.deltaTime, 0, 0);
        }

        if (activePlayer)
        {
            if (transform.position.x >= -8)
            {
                if (transform.position.x <= 7.8)
                {
                    transform.Translate(Input.acceleration.x * 45 * Time.deltaTime, 0, 0);
                }
            }
        }
    }

    private void spinWheels()
    {
        // Wheel turn is arc length over radius: at speed 35 and a 0.02 s frame, 0.7 / 1.5 = 0.467
        // rad, about 26.7 degrees this frame.
        float rotateSpeed = Mathf.Abs(Road.getInstance().speed) * Time.deltaTime;
        float radius = 1.5f;
        float dist = rotateSpeed / radius;
        var flAngVel = dist * Mathf.Rad2Deg;

        wheelFrontLeft.Rotate(flAngVel, 0, 0);
        wheelFrontRight.Rotate(flAngVel, 0, 0);
        wheelRearLeft.Rotate(flAngVel, 0, 0);
        wheelRearRight.Rotate(flAngVel, 0, 0);

    }

    private void playerRespawn()
    {
        // Each call is one frame of a blink: the car sits at y 50 while respawnTimes is 1 to 14
        // and at y 0 from 15 to 30, and at 30 a cycle ends. After three cycles, 90 frames, the
        // next call runs resetCrash.
        if (respawnCounts < 3)
        {
            if (respawnTimes == 0)
            {
                transform.position = new Vector3(transform.position.x, 50, transform.position.z);
            }

            respawnTimes++;

            if (respawnTimes < 15)
            {
                transform.position = new Vector3(transform.position.x, 50, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                if (respawnTimes == 30)
                {
                    respawnTimes = 0;
                    respawnCounts++;
                }
            }
        }
        else
        {
            resetCrash();
        }
    }

    private void resetCrash()
    {
        lowSpeedCrash = false;
        lane = 0;
        respawnTimes = 0;
        respawnCounts = 0;
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    private void simulateAccelerationPhysics()
    {
        if (activePlayer)
        {
            // The limits compare quaternion x components, not degrees; 0.015 is about 1.7 degrees
            // of pitch. Braking tips the car one way and accelerating the other, and each returns
            // early while it is still tilting.
            if (speedingState == -1)
            {
                if (transform.localRotation.x < 0.015)
                {
                    transform.Rotate(new Vector3(10 * Time.deltaTime, 0, 0));
                    return;
                }
            }

            if (speedingState == 1)
            {
                if (transform.localRotation.x > -0.015)
                {
                    transform.Rotate(new Vector3(-10 * Time.deltaTime, 0, 0));
                    return;
                }
            }

            // With no input the pitch eases back at 10 degrees per second until it is within
            // ±0.005, about 0.6 degrees.
            if (speedingState == 0)
            {
                if (transform.localRotation.x > 0.005)
                {
                    transform.Rotate(new Vector3(-10 * Time.deltaTime, 0, 0));
                }
                else if (transform.localRotation.x < -0.005)
                {
                    transform.Rotate(new Vector3(10 * Time.deltaTime, 0, 0));
                }
            }
        }
    }

    private void simulateSteeringPhysics()
    {
        if (activePlayer)
        {
            // Keys a and d roll and yaw the body up to a quaternion component of 0.04, about 4.6
            // degrees; with neither key held, the body eases back toward level. These keys only
            // tilt the car, since its sideways motion comes from the accelerometer in Update.
            if (Input.GetKey("a") && transform.localRotation.z < 0.04)
            {
                transform.Rotate(new Vector3(0, 0, 20 * Time.deltaTime));
            }
            else if (Input.GetKey("d") && transform.localRotation.z > -0.04)
            {
                transform.Rotate(new Vector3(0, 0, -20 * Time.deltaTime));
            }
            else if (transform.localRotation.z > 0.005)
            {
                transform.Rotate(new Vector3(0, 0, -20 * Time.deltaTime));
            }
            else if (transform.localRotation.z < -0.005)
            {
                transform.Rotate(new Vector3(0, 0, 20 * Time.deltaTime));
            }

            if (Input.GetKey("a") && transform.localRotation.y > -0.04)
            {
                transform.Rotate(new Vector3(0, -20 * Time.deltaTime, 0));
            }
            else if (Input.GetKey("d") && transform.localRotation.y < 0.04)
            {
                transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
            }
            else if (transform.localRotation.y > 0.005)
            {
                transform.Rotate(new Vector3(0, -20 * Time.deltaTime, 0));
            }
            else if (transform.localRotation.y < -0.005)
            {
                transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
            }

            // Pinning z to startZ holds the car in place while the road moves; y is forced to 0
            // except during a respawn blink.
            if (lowSpeedCrash)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, startZ);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, 0, startZ);
            }
        }
    }

    private static void crash()
    {
        // Moves the car along its local z by crashSpeed per second, and moves the explosion with
        // it once the explosion exists.
        instance.transform.Translate(0, 0, crashSpeed * Time.deltaTime);

        if (instance.exploded)
        {
            instance.explosion.transform.Translate(0, 0, crashSpeed * Time.deltaTime);
        }
    }

    public static void stop(float speed)
    {
        // Only the first call spawns the explosion. After that, explosion refers to the spawned
        // copy rather than the prefab, so later calls only update crashSpeed.
        if (!instance.exploded)
        {
            instance.exploded = true;
            instance.explosion = (GameObject)Instantiate(instance.explosion, instance.transform.position, instance.transform.rotation);
        }
        crashSpeed = speed;
        crash();
        // With activePlayer cleared, Update calls crash every frame, and input, HUD updates and
        // pausing on Escape all stop.
        instance.activePlayer = false;

        instance.crashScreen.crashScreen();
    }

    public bool checkForward()
    {
        var raycastPos = new Vector3(transform.position.x, 1.0f, transform.position.z);
        var forwardMod = transform.TransformDirection(Vector3.forward);

        // True when any collider lies within raycastForward (4 units) ahead at height 1; the tag
        // is not checked.
        if (Physics.Raycast(raycastPos, forwardMod, raycastForward))
        {
            return true;
        }
        return false;
    }

    public int getLane()
    {
        var posX = transform.position.x;
        // The bounds are exclusive and leave gaps: x -3 gives lane 2, but x -6.2, -0.5 or 4.5 give
        // -1.
        if (posX < -6.5)
        {
            return 1;
        }
        if (posX < -1 && posX > -6)
        {
            return 2;
        }
        if (posX > 0 && posX < 3)
        {
            return 3;
        }
        if (posX > 6)
        {
            return 4;
        }
        return -1;
    }
}
