/*
 * Drives a rigidbody along a track from player input and keeps it between a minimum and a maximum
 * speed. Start brings the body up to speed in stages. FixedUpdate steers toward the current
 * track's waypoints or turns freely, applies side force from the accelerometer or the Horizontal
 * axis, and applies boost and speed caps. Update handles jumps, raises the speed bounds as
 * distance grows, and ends the game after a second spent over "World". Trigger and collision
 * callbacks set the shared airborne, waterfall, jump and gold-rush flags and start the rotation
 * and weaving coroutines, and the script reads and writes Global's statics for score, distance,
 * boost and magnet.
 */
using System.Collections;
using UnityEngine;
using System.Diagnostics;

[System.Serializable]
public class Player : MonoBehaviour
{
    /// <summary>
    /// Upper speed bound enforced in FixedUpdate. Update raises it once by 2 past distance 4000 and
    /// once by 3.5 past 7000.
    /// </summary>
    public float maxVelocity;
    /// <summary>
    /// Lower speed bound enforced in FixedUpdate once minVelChk has latched. It is raised by the
    /// same steps as maxVelocity.
    /// </summary>
    public float minVelocity;
    public Transform camTransform;
    /// <summary>
    /// Time after which FixedUpdate next adds to the score and time counters.
    /// </summary>
    private float nxtTime;
    bool isOnAirJumping;
    /// <summary>
    /// The four force values stay zero until Start finishes its second delay, so jumping and
    /// steering push nothing for roughly the first four seconds.
    /// </summary>
    float jumpForce;
    float onAirJumpForce;
    float sideForce;
    float sideForceOnAir;
    /// <summary>
    /// Chooses accelerometer steering when true and the Horizontal input axis when false. It starts
    /// true.
    /// </summary>
    bool isAcc = true;
    /// <summary>
    /// Deadline set one second after the downward ray first hits "World". It only counts while
    /// chkGameOverTime is set.
    /// </summary>
    float gmOverTime;
    bool chkGameOverTime;
    /// <summary>
    /// True while the body touches a collider, as kept by the collision callbacks. Ground jumps
    /// need it, and a waterfall start clears it.
    /// </summary>
    bool jumpToggle = true;
    /// <summary>
    /// Latches true once speed reaches 1 and stays true. Jumps, input steering and the
    /// minimum-speed push all wait for it.
    /// </summary>
    bool minVelChk;
    Rigidbody thisRigidBody;
    /// <summary>
    /// These two flags make each distance speed tier apply only once.
    /// </summary>
    bool toggleMax1;
    bool toggleMax2;
    /// <summary>
    /// Set and cleared by RotateLeft/NoRotateLeft and RotateRight/NoRotateRight, then read on every
    /// physics step.
    /// </summary>
    bool rotateLeft;
    bool rotateRight;
    public GameObject trail;
    /// <summary>
    /// Makes the boost turn the trail on only once per boost instead of on every step.
    /// </summary>
    bool boostToggle;
    public ParticleSystem magnetPower;
    public ParticleSystem magnetPower1;
    float magnitude;
    RaycastHit hit;
    [System.NonSerialized]
    public static bool isOnAir;
    [System.NonSerialized]
    public static bool isJump;
    [System.NonSerialized]
    public static bool isOnWaterFall;
    public Animation girlAnimationTarget;
    public Animation boyAnimationTarget;
    public Animation womanAnimationTarget;
    public Animation manAnimationTarget;
    /// <summary>
    /// Velocity components along the body's own up and right axes, computed by Animate to pick a
    /// lean.
    /// </summary>
    float upWardMotion;
    float rightMotion;
    bool isEnabledTurnControll;
    public bool onLeftSide;
    /// <summary>
    /// Force pushed sideways on each frame of ControlBoatOnAir. xPosOnAir is the x position that
    /// the weave swings around.
    /// </summary>
    public int airForce = 5;
    public int xPosOnAir=50;
    Transform currentTrack;
    public Transform dummyBoatPos;
    Vector3 dir;
    Vector3 endPosition;
    bool rotateBoat;
    public Transform magnetTrigger;
    /// <summary>
    /// Selects waypoint steering in FixedUpdate when true and free steering when false. The
    /// waterfall triggers and StopUseOfWayPoints toggle it.
    /// </summary>
    public bool useOfWaypoints;
    /// <summary>
    /// Filled from cPathInfo, so it needs at least as many slots as the current track has
    /// waypoints.
    /// </summary>
    public Transform[] wayPoints;
    Transform temp;
    public bool isStart;
    /// <summary>
    /// Waypoint holder taken from the root of the last track collided with, in OnCollisionEnter.
    /// </summary>
    MyWayPoints cPathInfo;
    public Vector3 target;
    public Quaternion moveDirection;
    /// <summary>
    /// Index into wayPoints. It advances as points are reached and wraps to 0 past the track's last
    /// waypoint.
    /// </summary>
    public int currentWayPoint;
    /// <summary>
    /// When true, FixedUpdate copies the current track's waypoints into wayPoints. OnCollisionEnter
    /// sets it when a new track root is met.
    /// </summary>
    public bool isNextTrack = true;
    public Vector3 velocity;
    public Transform prevTrack;
    bool isGoldRush;
    public GUIText goldRushText;

    /// <summary>
    /// Unity runs this as a coroutine. The body gets a 10-unit forward push after 2 seconds, and
    /// the forces are set after 2 more, so control starts in stages. If the game is already over,
    /// only the text and particle reset happen.
    /// </summary>
    public virtual IEnumerator Start()
    {
        goldRushText.text = string.Empty;

        magnetPower.enableEmission = false;
        magnetPower1.enableEmission = false;

        if (Global.gameOver)
        {
        }
        else
        {
            // Midpoint of the inspector speed bounds, used by FixedUpdate's distance formula. For
            // example, bounds of 20 and 10 give 15. It is taken before any tier raises the bounds.
            Global.avgSpeed = (maxVelocity + minVelocity) / 2;
            Global.COIN_COLLECT_TIME = 0;
            minVelChk = false;
            // Assigned before the first yield, so the per-frame and per-step code that reads it
            // finds it set.
            thisRigidBody = (Rigidbody)GetComponent(typeof(Rigidbody));
            yield return new WaitForSeconds(2);            
            // This push takes the speed past 1, so FixedUpdate latches minVelChk.
            rigidbody.velocity = transform.forward * 10;
            boostToggle = false;
            toggleMax1 = false;
            toggleMax2 = false;            
            yield return new WaitForSeconds(2);
            sideForce = 1000;
            sideForceOnAir = 1500;
            jumpForce = 30000;
            onAirJumpForce = 50000;
        }
    }

    /// <summary>
    /// Once Global.gameOver is set, everything here stops, including the game-over check itself.
    /// </summary>
    public virtual void Update()
    {
        if (Global.gameOver)
        {
        }
        else
        {
            // During a gold rush the trail is shown and the lean animations are skipped.
            if (isGoldRush)
                trail.SetActive(true);
            else
            {
                Animate();
            }

            // A ground jump needs contact and the latched minimum speed. Otherwise Space while
            // airborne starts the mid-air jump.
            if (Input.GetKeyDown(KeyCode.Space) && jumpToggle)
            {
                if (minVelChk)
                {
                    thisRigidBody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
                    isJump = true;
                    StartCoroutine(AnimateJump());
                }
            }
            else if(Input.GetKeyDown(KeyCode.Space) && isOnAir && isOnAir)
                StartCoroutine(JumpOnAir());
            // The 7000 tier is tested first. With bounds 20/10, passing 4000 gives 22/12 and
            // passing 7000 gives 25.5/15.5. A jump straight past 7000 applies the 3.5 step first
            // and the 2 step on the next frame.
            if (Global.distance > 7000 && !toggleMax2)
            {
                maxVelocity = maxVelocity + 3.5f;
                minVelocity = minVelocity + 3.5f;
                toggleMax2 = true;
            }
            else if (Global.distance > 4000 && !toggleMax1)
            {

                maxVelocity = maxVelocity + 2f;
                minVelocity = minVelocity + 2f;
                toggleMax1 = true;
            }

            // Casts 20 units straight down. Over "World" it starts a one-second timer, and over
            // Track or Water it cancels the timer. A miss or any other tag leaves the timer as it
            // was.
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, 20.0f))
            {
                if (hit.collider.CompareTag("World") && !chkGameOverTime)
                {
                    gmOverTime = Time.time + 1.0f;
                    chkGameOverTime = true;
                }
                else if (hit.collider.CompareTag("Track") || hit.collider.CompareTag("Water"))
                {
                    if (chkGameOverTime)
                        chkGameOverTime = false;
                }
            }

            // When the timer expires, gravity becomes -25 and Global.gameOver is set, which stops
            // this script's frame, physics and jump logic.
            if (chkGameOverTime && Time.time > gmOverTime)
            {
                Physics.gravity = new Vector3(0f, -25f, 0f);
                Global.gameOver = true;
                chkGameOverTime = false;
            }
        }
    }

    /// <summary>
    /// The isOnAirJumping guard keeps a second press from stacking a new impulse while one is
    /// running. The body gets a 50000 upward impulse along its own up axis, then after one second
    /// an equal impulse along its up axis at that moment, pointing the other way.
    /// </summary>
    public virtual IEnumerator JumpOnAir()
    {
        if (isOnAirJumping)
            yield break;
        isOnAirJumping = true;

        thisRigidBody.AddForce(transform.up * onAirJumpForce, ForceMode.Impulse);
        StartCoroutine(AnimateJump());
        yield return new WaitForSeconds(1.0f);
        thisRigidBody.AddForce(-transform.up * onAirJumpForce, ForceMode.Impulse);
        StartCoroutine(AnimateJump());
        isOnAirJumping = false;
    }

    /// <summary>
    /// Per physics step: tilt limits, then steering, then boost and speed bounds, then the Global
    /// counters. velocity and magnitude are read once before the steering forces, so the speed
    /// checks use the speed at the start of the step.
    /// </summary>
    public virtual void FixedUpdate()
    {       
        if (Global.gameOver)
        {
        }
        else
        {
            // Stays 0 unless waypoint steering runs, so outside waypoint mode the maximum-speed
            // cap is always applied.
            float angleBtw = 0;

            // eulerAngles reports 0..360, so a left tilt shows as a value near 360. Only values
            // strictly between 25 and 335 reach the clamp, which takes them as -180..180, so a
            // left tilt stops at -25 and a right one at 25.
            if (transform.localRotation.eulerAngles.z > 25)
            {
                if (transform.localRotation.eulerAngles.z < 360 - 25)
                {
                    UnityEngine.Debug.Log("ZRotation");
                    float temp = Mathf.Clamp(Mathf.DeltaAngle(0, transform.localRotation.eulerAngles.z), -25, 25);

                    Quaternion eulerRot = transform.localRotation;
                    Vector3 tempRot = eulerRot.eulerAngles;
                    tempRot.z = temp;
                    eulerRot.eulerAngles = tempRot;

                    transform.localRotation = eulerRot;
                }
            }

            // Yaw gets the same ±25 degree limit as the roll above it.
            if (transform.localRotation.eulerAngles.y > 25)
            {
                if (transform.localRotation.eulerAngles.y < 360 - 25)
                {
                    UnityEngine.Debug.Log("YRotation " + transform.localRotation.eulerAngles.y);
                    float temp = Mathf.Clamp(Mathf.DeltaAngle(0, transform.localRotation.eulerAngles.y), -25, 25);

                    Quaternion eulerRot = transform.localRotation;
                    Vector3 tempRot = eulerRot.eulerAngles;
                    tempRot.y = temp;
                    eulerRot.eulerAngles = tempRot;

                    transform.localRotation = eulerRot;
                }
            }

            velocity = thisRigidBody.velocity;
            magnitude = thisRigidBody.velocity.magnitude;

            // Waypoint mode steers the heading by rotation toward each waypoint, and input only
            // adds side force.
            if (useOfWaypoints)
            {
                if (isStart)
                {
                    if (isNextTrack)
                    {
                        // Copies the track's waypoint transforms into the local array, which must
                        // be at least as long.
                        for (int i = 0; i < cPathInfo.wayPoints.Length; i++)
                        {
                            wayPoints[i] = cPathInfo.wayPoints[i];
                        }
                    }

                    target = wayPoints[currentWayPoint].position;
                    moveDirection = wayPoints[currentWayPoint].rotation;

                    // A point counts as passed within 5 units. One more than 35 units away is also
                    // skipped, so the body moves on to the next point instead of turning back.
                    if (Vector3.Distance(target, transform.position) < 5 || Vector3.Distance(target, transform.position) > 35)
                    {
                        currentWayPoint++;

                    }
                    if (currentWayPoint >= cPathInfo.wayPoints.Length)
                    {
                        currentWayPoint = 0;
                    }

                    // angleBtw is measured before this step's turn. Slerp with fixedDeltaTime
                    // closes that share of the remaining rotation, for example 2% at a 0.02 step.
                    angleBtw = Quaternion.Angle(transform.rotation, moveDirection);
                    transform.rotation = Quaternion.Slerp(transform.rotation, moveDirection, Time.fixedDeltaTime);
                }

                if (isAcc)
                {
                    if (!Global.ACCELEROMETER_OFF)
                    {
                        if (minVelChk)
                        {
                            // Tilt past ±0.2 gives the full side impulse. Inside that band the
                            // impulse is proportional: a tilt of 0.1 with sideForce 1000 gives
                            // 100.
                            if (Input.acceleration.x < -0.2f)
                                thisRigidBody.AddRelativeForce(new Vector3(-1, 0, 0) * sideForce, ForceMode.Impulse);
                            else if (Input.acceleration.x > 0.2f)
                                thisRigidBody.AddRelativeForce(new Vector3(1, 0, 0) * sideForce, ForceMode.Impulse);
                            else
                                thisRigidBody.AddRelativeForce(new Vector3(Input.acceleration.x, 0, 0) * sideForce, ForceMode.Impulse);
                            // Yaw torque grows with speed, and only on the ground. A tilt of 0.1
                            // at speed 20 gives 0.1 × 20 × 7 = 14.
                            if (!isOnWaterFall && !isOnAir)
                                thisRigidBody.AddRelativeTorque(new Vector3(0, Input.acceleration.x, 0) * magnitude * 7, ForceMode.Impulse);
                        }
                    }
                }
                else
                {
                    if (minVelChk)
                    {
                        thisRigidBody.AddRelativeForce(new Vector3(Input.GetAxis("Horizontal"), 0, 0) * sideForce, ForceMode.Impulse);
                        if (!isOnWaterFall && !isOnAir)
                            thisRigidBody.AddRelativeTorque(new Vector3(0, Input.GetAxis("Horizontal"), 0) * magnitude * 7, ForceMode.Impulse);
                    }
                }

                // In waypoint mode the buttons only push sideways, because the heading comes from
                // the waypoint rotation.
                if (rotateLeft)
                    thisRigidBody.AddRelativeForce(new Vector3(-1, 0, 0) * sideForce, ForceMode.Impulse);
                if (rotateRight)
                    thisRigidBody.AddRelativeForce(new Vector3(1, 0, 0) * sideForce, ForceMode.Impulse);

            }
            else
            {
                // Free mode: the heading comes only from torque.
                if (isAcc)
                {
                    if (!Global.ACCELEROMETER_OFF)
                    {
                        if (minVelChk)
                        {
                            // On the ground the side push uses sideForce plus yaw torque. In the
                            // air or on a waterfall it uses sideForceOnAir (1500) and no torque.
                            if (!isOnWaterFall && !isOnAir)
                            {
                                if (Input.acceleration.x < -0.2f)
                                    thisRigidBody.AddRelativeForce(new Vector3(-1, 0, 0) * sideForce, ForceMode.Impulse);
                                else if (Input.acceleration.x > 0.2f)
                                    thisRigidBody.AddRelativeForce(new Vector3(1, 0, 0) * sideForce, ForceMode.Impulse);
                                else
                                    thisRigidBody.AddRelativeForce(new Vector3(Input.acceleration.x, 0, 0) * sideForce, ForceMode.Impulse);
                                thisRigidBody.AddRelativeTorque(new Vector3(0, Input.acceleration.x, 0) * magnitude * 7, ForceMode.Impulse);
                            }
                            else
                            {

                                if (Input.acceleration.x < -0.2f)
                                    thisRigidBody.AddRelativeForce(new Vector3(-1, 0, 0) * sideForceOnAir, ForceMode.Impulse);
                                else if (Input.acceleration.x > 0.2f)
                                    thisRigidBody.AddRelativeForce(new Vector3(1, 0, 0) * sideForceOnAir, ForceMode.Impulse);
                                else
                                    thisRigidBody.AddRelativeForce(new Vector3(Input.acceleration.x, 0, 0) * sideForceOnAir, ForceMode.Impulse);
                            }
                        }
                    }
                }
                else
                {
                    if (minVelChk)
                    {
                        thisRigidBody.AddRelativeForce(new Vector3(Input.GetAxis("Horizontal"), 0, 0) * sideForce, ForceMode.Impulse);
                        if (!isOnWaterFall && !isOnAir)
                            thisRigidBody.AddRelativeTorque(new Vector3(0, Input.GetAxis("Horizontal"), 0) * magnitude * 7, ForceMode.Impulse);
                    }
                }

                // In free mode the buttons turn with speed × 15 torque and also push sideways.
                if (rotateLeft)
                {
                    thisRigidBody.AddRelativeTorque(new Vector3(0, -1, 0) * magnitude * 15, ForceMode.Impulse);
                    thisRigidBody.AddRelativeForce(new Vector3(-1, 0, 0) * sideForce, ForceMode.Impulse);
                }
                if (rotateRight)
                {
                    thisRigidBody.AddRelativeTorque(new Vector3(0, 1, 0) * magnitude * 15, ForceMode.Impulse);
                    thisRigidBody.AddRelativeForce(new Vector3(1, 0, 0) * sideForce, ForceMode.Impulse);
                }
            }
            if (magnitude >= 1)
            {
                minVelChk = true;
            }

            // The off branch only stops the particle emission. The trigger object stays active,
            // and RotateBoat checks it to decide whether to wait first.
            if (Global.isMagnetOn)
            {
                magnetPower.enableEmission = true;
                magnetPower1.enableEmission = true;
                magnetTrigger.gameObject.SetActive(true);
            }
            else
            {
                magnetPower.enableEmission = false;
                magnetPower1.enableEmission = false;            
            }

            // While boosting, speed is fixed above the normal cap and the side force doubles to
            // 2000.
            if (Global.isBoostOn)
            {
                if (boostToggle == false)
                {
                    trail.SetActive(true);
                    boostToggle = true;
                }
                // Rescales velocity to a length of maxVelocity + 5 while keeping its direction.
                // For example, with maxVelocity 20 and current speed 10 the speed becomes 25; a
                // raft at rest stays at rest. The unit forward vector is added after scaling.
                velocity = velocity.normalized * (maxVelocity + 5);
                thisRigidBody.velocity = velocity + transform.forward.normalized;
                sideForce = 2000;
                // In the boost's last second a new OnOff starts on every physics step, so the
                // trail flickers.
                if (Time.time > Global.BoostPowerUpTime - 1)
                {
                    StartCoroutine(OnOff());
                }
                // The boost ends here: trail off, boost and invisible flags cleared, side force
                // back to 1000, and normal gravity restored.
                if (Time.time > Global.BoostPowerUpTime)
                {
                    trail.SetActive(false);
                    boostToggle = false;
                    Global.isBoostOn = false;
                    Global.isInvisibleOn = false;
                    sideForce = 1000;
                    Physics.gravity = new Vector3(0f, -9.81f, 0);
                }
            }
            else
            {
                // Scales velocity down to the cap while keeping its direction. At speed 30 with
                // maxVelocity 20, velocity becomes 20 long, plus the forward unit vector. During a
                // gold rush the cap is maxVelocity + 5.
                if (magnitude > maxVelocity)
                {
                    if (isGoldRush)
                    {
                        velocity = velocity * (maxVelocity + 5) / magnitude;
                        thisRigidBody.velocity = velocity + transform.forward.normalized;
                    }
                    else
                    {
                        velocity = velocity * maxVelocity / magnitude;
                        // In waypoint mode the cap applies only while the heading is within 25
                        // degrees of the waypoint rotation.
                        if (angleBtw <= 25)
                            thisRigidBody.velocity = velocity + transform.forward.normalized;
                    }
                }
            }
            if (minVelChk)
            {
                // The magnitude > 0 test keeps a body at rest out of the division. At speed 5 with
                // minVelocity 10, velocity doubles to 10.
                if (magnitude < minVelocity && magnitude > 0)
                {
                    velocity = velocity * minVelocity / magnitude;
                    if (velocity != null)
                    {
                        if (jumpToggle)
                        {
                            if (!isOnAir || !isOnWaterFall)
                                thisRigidBody.velocity = velocity + transform.forward.normalized;
                        }
                    }
                }
            }

            // Taken after any velocity override in this step, so it reports the speed that was
            // set.
            Global.currentSpeed = thisRigidBody.velocity.magnitude;

            // With a zero interval, both counters go up on every physics step whose time has moved
            // on, for example 50 per second at a 0.02 step.
            if (Time.time > nxtTime)
            {
                nxtTime = Time.time + 0.0f;
                Global.score++;
                Global.time++;
            }
            // Global.time of 1800 and avgSpeed 15 give 1800 / 60 / 3 × 15 = 150.
            Global.distance = ((Global.time / 60) / 3) * Global.avgSpeed;
        }
    }

    /// <summary>
    /// Each tag sets the flags and starts the coroutines that go with it. StartWaterFall switches
    /// off waypoint steering and ground jumps, marks the body airborne, and turns it to match the
    /// trigger.
    /// </summary>
    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("GoldRush"))
            isGoldRush = true;

        if (collider.CompareTag("StartWaterFall"))
        {
            jumpToggle = false;
            isOnAir = true;
            isOnWaterFall = false;
            useOfWaypoints = false;
            StartCoroutine(RotateBoat(collider.transform.rotation));
        }
        if (collider.CompareTag("WaterFallTile"))
        {
            StartCoroutine(RotateBoat(collider.transform.rotation));
        }
        if (collider.CompareTag("EndWaterFall"))
        {
            isOnAir = false;
            isOnWaterFall = false;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            // Started by name, so it can be stopped by name as well.
            StartCoroutine("StopUseOfWayPoints");
        }
        if (collider.CompareTag("WaterFall"))
        {
            isOnWaterFall = true;
            Global.isMagnetOn = false;
        }
        // Touching water, track or world ends any airborne or waterfall state, which also ends the
        // ControlBoatOnAir loop.
        if (collider.CompareTag("Water") || collider.CompareTag("Track") || collider.CompareTag("World"))
        {
            isOnAir = false;
            isOnWaterFall = false;
        }
    }

    /// <summary>
    /// Waits 4 seconds first if the magnet trigger is active. Then it slerps toward endRotation
    /// with t rising 0.5 per second. Because each frame starts from the current rotation, it closes
    /// in faster than linearly and arrives within about 2 seconds.
    /// </summary>
    public virtual IEnumerator RotateBoat(Quaternion endRotation)
    {
        if (magnetTrigger.gameObject.activeSelf)
            yield return new WaitForSeconds(4f);
        float i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * 0.5f;
            transform.rotation = Quaternion.Slerp(transform.rotation, endRotation, i);
            yield return null;
        }
        // The sideways weave starts only after the rotation finishes, while still airborne, and
        // replaces one that an earlier tile started. It runs until isOnAir is cleared.
        StopCoroutine("ControlBoatOnAir");
        if (isOnAir)
            StartCoroutine("ControlBoatOnAir");
        yield return null;
    }

    /// <summary>
    /// Sets isOnAir again on every physics step inside a WaterFall volume, so one landing contact
    /// does not end the airborne state there.
    /// </summary>
    public virtual void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("GoldRush"))
            isGoldRush = true;

        if (collider.CompareTag("WaterFall"))
            isOnAir = true;
    }

    /// <summary>
    /// Leaving the gold-rush area also ends any boost and resets the trail and side force.
    /// </summary>
    public virtual void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("GoldRush"))
        {
            Global.isBoostOn = false;
            isGoldRush = false;
            trail.SetActive(false);
            boostToggle = false;
            sideForce = 1000;
        }
    }

    /// <summary>
    /// Waypoint steering goes on for 1 second, off for 3, then back on.
    /// </summary>
    public virtual IEnumerator StopUseOfWayPoints()
    {
        useOfWaypoints = true;
        yield return new WaitForSeconds(1f);
        useOfWaypoints = false;
        yield return new WaitForSeconds(3f);
        useOfWaypoints = true;
    }

    /// <summary>
    /// The timer advances only while rotateBoat is true. Until then the loop just yields each
    /// frame. lookPosition is used as a direction for LookRotation.
    /// </summary>
    public virtual IEnumerator SetBoatRotation(Vector3 lookPosition)
    {
        float timer = 0;
        while (timer < 1)
        {
            if (rotateBoat)
            {
                UnityEngine.Debug.Log(transform.rotation.eulerAngles + "  " + Quaternion.LookRotation(lookPosition).eulerAngles);
                timer += Time.deltaTime;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookPosition), timer);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Weaves the body sideways while airborne. It pushes one way until x moves 15 units past the
    /// starting x, then the other way. With a start at 100, it pushes left until x &lt; 85, then
    /// right until x &gt; 115.
    /// </summary>
    public virtual IEnumerator ControlBoatOnAir()
    {
        isOnAir = true;
        // The cast truncates toward zero, so a start at 100.7 centres the weave on 100.
        xPosOnAir = (int)transform.position.x;
        // The integer overload excludes the upper bound, so this picks 0 or 1 and the first side
        // is a coin flip.
        int rnd = Random.Range(0, 2);
        if (rnd == 0)
            onLeftSide = false;
        else
            onLeftSide = true;
        while (isOnAir)
        {
            if (onLeftSide )
            {
                thisRigidBody.AddForce(-transform.right * airForce);
                if (transform.position.x - xPosOnAir < -15)
                {
                    onLeftSide = false;
                }
            }
            else
            {
                thisRigidBody.AddForce(transform.right * airForce);
                if (transform.position.x - xPosOnAir > 15)
                {
                    onLeftSide = true;
                }
            }           
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Shows the trail for 0.1 seconds, which gives one blink.
    /// </summary>
    public virtual IEnumerator OnOff()
    {
        trail.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        trail.SetActive(false);
    }

    /// <summary>
    /// A Track contact records the track's root and its waypoint holder. A root different from the
    /// last one sets isNextTrack so FixedUpdate copies the new waypoints. Any collision re-enables
    /// ground jumps.
    /// </summary>
    public virtual void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Track"))
        {
            isStart = true;
            temp = other.transform.root;
            if (temp != prevTrack)
            {
                prevTrack = temp;
                isNextTrack = true;
            }
            cPathInfo = (MyWayPoints)temp.GetComponent(typeof(MyWayPoints));            
        }

        jumpToggle = true;
    }

    public virtual void OnCollisionStay()
    {
        jumpToggle = true;
    }

    /// <summary>
    /// Leaving any contact clears jumping until the next Enter or Stay on a remaining contact sets
    /// it again.
    /// </summary>
    public virtual void OnCollisionExit()
    {
        jumpToggle = false;
    }

    /// <summary>
    /// Jump entry point callable from outside, with the same ground and air rules as the Space key
    /// in Update.
    /// </summary>
    public virtual void Jump()
    {
        if (Global.gameOver)
        {
        }
        else
        {
            if (jumpToggle)
            {
                if (minVelChk)
                {
                    isJump = true;
                    StartCoroutine(AnimateJump());
                    thisRigidBody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
                }
            }
            else if (isOnAir)
            {
                StartCoroutine(JumpOnAir());
            }
        }
    }

    /// <summary>
    /// Needs all four Animation components, and does nothing while the man's Jump clip plays.
    /// Falling faster than 0.5 along the body's up axis starts a back lean, and upward motion
    /// during the girl's LeanBack starts a forward lean. The sign of the sideways motion picks left
    /// or right, and exactly zero picks neither.
    /// </summary>
    public virtual void Animate()
    {
        if ((manAnimationTarget != null) && (womanAnimationTarget != null) && (girlAnimationTarget!=null)
            && (boyAnimationTarget!=null) && (!manAnimationTarget.IsPlaying("Jump")))
        {
            upWardMotion = Vector3.Dot(transform.up, thisRigidBody.velocity);
            rightMotion = Vector3.Dot(transform.right, thisRigidBody.velocity);

            if (upWardMotion < -0.5f)
            {
                StartCoroutine(AnimateLeanBack());
            }
            else if ((girlAnimationTarget.IsPlaying("LeanBack")) && (upWardMotion > 0))
            {
                StartCoroutine(AnimateLeanForward());
            }

            if (rightMotion < 0)
            {
                StartCoroutine(AnimateLeanLeft());
            }
            else if (rightMotion > 0)
            {
                StartCoroutine(AnimateLeanRight());
            }
        }
    }

    /// <summary>
    /// Cross-fades each character in turn, 0.1 seconds apart, so the lean reaches all four over 0.3
    /// seconds.
    /// </summary>
    public virtual IEnumerator AnimateLeanBack()
    {
        if (manAnimationTarget != null)
        {
            manAnimationTarget.CrossFade("LeanBack");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            womanAnimationTarget.CrossFade("LeanBack");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            girlAnimationTarget.CrossFade("LeanBack");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            boyAnimationTarget.CrossFade("LeanBack");

        }
    }

    public virtual IEnumerator AnimateLeanForward()
    {
        if (manAnimationTarget != null)
        {
            manAnimationTarget.CrossFade("LeanForward");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            womanAnimationTarget.CrossFade("LeanForward");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            girlAnimationTarget.CrossFade("LeanForward");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            boyAnimationTarget.CrossFade("LeanForward");
        }
    }

    public virtual IEnumerator AnimateLeanLeft()
    {
        if (manAnimationTarget != null)
        {
            manAnimationTarget.CrossFade("LeanLeft");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            womanAnimationTarget.CrossFade("LeanLeft");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            girlAnimationTarget.CrossFade("LeanLeft");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            boyAnimationTarget.CrossFade("LeanLeft");
        }
    }

    public virtual IEnumerator AnimateLeanRight()
    {
        if (manAnimationTarget != null)
        {
            manAnimationTarget.CrossFade("LeanRight");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            womanAnimationTarget.CrossFade("LeanRight");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            girlAnimationTarget.CrossFade("LeanRight");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            boyAnimationTarget.CrossFade("LeanRight");
        }
    }

    /// <summary>
    /// Runs in the reverse order of the lean coroutines, so the man's Jump, which Animate checks,
    /// starts last, about 0.3 seconds after the boy's.
    /// </summary>
    public virtual IEnumerator AnimateJump()
    {
        if (manAnimationTarget != null)
        {
            boyAnimationTarget.CrossFade("Jump");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            girlAnimationTarget.CrossFade("Jump");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            womanAnimationTarget.CrossFade("Jump");
            yield return new WaitForSeconds(0.1f);
        }
        if (manAnimationTarget != null)
        {
            manAnimationTarget.CrossFade("Jump");
        }
    }

    public virtual void EnableControl()
    {
    }

    /// <summary>
    /// Each button flag stays set until the matching No call, and FixedUpdate reads it on every
    /// step.
    /// </summary>
    public virtual void RotateLeft()
    {
        rotateLeft = true;
    }

    public virtual void RotateRight()
    {
        rotateRight = true;
    }

    public virtual void NoRotateLeft()
    {
        rotateLeft = false;
    }

    public virtual void NoRotateRight()
    {
        rotateRight = false;
    }

    public virtual void OnTurnControll()
    {
        isEnabledTurnControll = true;
    }

    public virtual void OffTurnControll()
    {
        isEnabledTurnControll = false;
    }

    /// <summary>
    /// Folds angles over 180 to 360 minus the angle, clamps, then wraps a negative result to
    /// 0..360. 350 with -25..25 gives 10, 90 gives 25, and -30 gives -25 and then 335.
    /// </summary>
    public virtual float ClampAngle(float angle, float from, float to)
    {
        if (angle > 180)
            angle = 360 - angle;

        angle = Mathf.Clamp(angle, from, to);
        if (angle < 0)
            angle = 360 + angle;

        return angle;
    }
}
