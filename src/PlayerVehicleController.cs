/*
 * Drives the player's vehicle each frame. Input from SetInputValue is clamped and then smoothed by
 * SmoothInput, and the smoothed value slides the Rigidbody sideways, tilts the body, yaws the
 * vehicle and turns the front wheels. CanVehicleTurn refuses steering toward a nearby fence. Speed
 * steps up whenever elapsed time passes the next entry of speedShiftInSeconds, and each step plays
 * a short pitch-down, pitch-up body animation and dips the engine pitch. Collisions light side
 * sparks and scrape audio, the front trigger ends the game, and collectibles picked up through
 * triggers refresh gun bullet counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerVehicleController : MonoBehaviour
{
    public static string TAG = "Player";
    /// <summary>
    /// Gun type FireGun fires; SelectAlternateGun replaces it when it runs dry, and SetDefaultGun
    /// and GetDefaultGun read and write this same field.
    /// </summary>
    public GunType selectedGun = GunType.SimpleGun;

    /// <summary>
    /// Starting value for both speed and nextSpeed, applied in Start and so again on Reset.
    /// </summary>
    public float initialSpeed = 1.2f;
    /// <summary>
    /// Degrees per frame each wheel spins per unit of speed; at speed 1.2 a wheel turns 6 degrees
    /// per frame.
    /// </summary>
    public float wheelRotationSpeed = 5f;
    /// <summary>
    /// Sideways distance per frame for full smoothed input: MovePosition offsets x by smoothed
    /// input times this, so 0.5 × 5 moves 2.5 units.
    /// </summary>
    [SerializeField] float turnSpeed = 5f;
    /// <summary>
    /// Amount added to nextSpeed at each gear shift.
    /// </summary>
    [SerializeField] float speedStep = 1f; 
    /// <summary>
    /// Scales both the body yaw target and the front wheel angle: full input aims the yaw at 10 ×
    /// 0.8 = 8 degrees and the wheels at 16 × 0.8 = 12.8 degrees.
    /// </summary>
    float steeringSpeed = 0.8f;
    float bodyTiltAngle = 8f;
    float maxSteerAngle = 10f;
    /// <summary>
    /// Fraction of the remaining angle that the front wheel parents close toward identity each
    /// frame while input is zero.
    /// </summary>
    float wheelTurnBackSpeed = 0.1f;
    float maxWheelTurnAngle = 16f;

    /// <summary>
    /// Rate per second at which SmoothInput's blend factor grows while the input stays unchanged.
    /// </summary>
    float smoothStep = 0.35f;

    /// <summary>
    /// Nose-down phase of the gear-shift animation: downTiltAngle climbs by 0.5 × 10 × deltaTime,
    /// i.e. 5 degrees per second, until it reaches 0.5.
    /// </summary>
    float downTiltAngleMax = 0.5f;
    float downTiltSpeed = 10f;

    /// <summary>
    /// Nose-up phase that follows: upTiltAngle falls by 0.8 × 15 = 12 degrees per second until it
    /// passes -(0.8 + 0.5) = -1.3, and then both tilts reset.
    /// </summary>
    float upTiltAngleMax = 0.8f;
    float upTiltSpeed = 15f;

    /// <summary>
    /// Target volumes that VehicleSounds fades each audio source back up to.
    /// </summary>
    float engineVolumePreset = 0.5f;
    float vehicleCrashVolumePreset = 1f;
    float vehicleSlideVolumePreset = 0.5f;
    float collectiblesVolumePreset = 1f;

    private Vehicle vehicle;

    private CollisionLayers collisionLayer;

    private GameController gameController;
    private GroundController groundController; 

    /// <summary>
    /// Current speed, eased toward nextSpeed in Update; it drives wheel spin and engine pitch, and
    /// GetSpeed and SetSpeed expose it.
    /// </summary>
    private float speed;
    private float nextSpeed;
    /// <summary>
    /// Engine pitch gain per unit of speed per frame; Start sets it to 0.0007 and UpdateEngineSound
    /// lowers it once pitch exceeds 1.
    /// </summary>
    private float speedInc;

    /// <summary>
    /// Thresholds in seconds, compared against the total time since Start rather than per-step
    /// intervals; ShiftSpeed moves past each in turn and stops at the last entry.
    /// </summary>
    [SerializeField] private List<float> speedShiftInSeconds;
    [SerializeField] int _speedPointer = 0;
    /// <summary>
    /// Index into speedShiftInSeconds. The setter drops any value outside 0..Count-1, and every
    /// value when the list is null or empty, keeping the old index.
    /// </summary>
    private int speedPointer
    {
        get { return _speedPointer; }
        set
        {
            if (speedShiftInSeconds == null || this.speedShiftInSeconds.Count < 1)
                return;
            if (value >= this.speedShiftInSeconds.Count)
                return;
            if (value < 0)
                return;

            _speedPointer = value;
        }
    }
    /// <summary>
    /// Seconds accumulated in Update only while the game is neither paused nor over; Start resets
    /// it.
    /// </summary>
    private float timeElapsed;

    /// <summary>
    /// Latest input in -1..1; CanVehicleTurn treats negative values as steering toward the left
    /// fence and positive values toward the right.
    /// </summary>
    private float inputValue;

    public Transform frontLeftWheel; 
    public Transform frontRightWheel;
    public Transform rearLeftWheel;
    public Transform rearRightWheel;
    [SerializeField] Transform vehicleBody;

    /// <summary>
    /// Scratch vector shared by Update and UpdateWheel; each use sets every component before the
    /// vector is read.
    /// </summary>
    private Vector3 tempVector;

    /// <summary>
    /// Layers whose collisions neither set nor clear the collided flag.
    /// </summary>
    [SerializeField] LayerMask collisionDiscard;

    /// <summary>
    /// True from a non-discarded OnCollisionEnter until the next non-discarded OnCollisionExit.
    /// While it is set, sideways motion runs only if CanVehicleTurn allows it, and the body tilt is
    /// not updated.
    /// </summary>
    private bool collided;

    [SerializeField] VehicleHitController frontCollider;

    /// <summary>
    /// Collider bounds size measured in Start; the width sets the side-hit threshold in
    /// OnCollisionStay.
    /// </summary>
    private float vehicleWidth;
    private float vehicleLength;

    [SerializeField] GameObject scratchFireLeft;
    [SerializeField] GameObject scratchFireRight;

    [SerializeField] List<GameObject> gunList;
    /// <summary>
    /// Starts as an empty array, so loops over it run zero times when gunList is empty; Awake fills
    /// one entry per gunList object, in the same order.
    /// </summary>
    private GunController[] gunControllers = new GunController[0];

    /// <summary>
    /// State for SmoothInput: the last raw input it saw, the 0..1 blend factor, and the smoothed
    /// value it returns.
    /// </summary>
    private float pastInputValue;
    private float smoothValue;
    private float pastSmoothValue;

    /// <summary>
    /// Tilt accumulators for the gear-shift animation; both are zeroed when the animation finishes.
    /// </summary>
    private float downTiltAngle;
    private float upTiltAngle;

    FenceController fenceController;

    private Rigidbody rigidBody;

    /// <summary>
    /// Set by ShiftSpeed and cleared when the tilt animation ends; while it is true,
    /// UpdateEngineSound scales pitch by 0.9 every frame.
    /// </summary>
    private bool gearShifting;

    private Settings settings;

    private AudioSource engineAudioSource;
    private AudioClip collectibleAudio;
    private AudioClip vehicleCrashAudio;
    private AudioClip sideFireAudio;
    private AudioClip engineAudio;

    private AudioSource collectibleAudioSource;
    private AudioSource vehicleCrashAudioSource;
    private AudioSource sideFireAudioSource;

    /// <summary>
    /// Shared by every instance. EnableSounds sets it, and VehicleSounds treats false like a pause
    /// and fades volumes down.
    /// </summary>
    private static bool playVehicleSounds = true;

    /// <summary>
    /// Caches the controllers found by tag, hooks the front trigger to FrontColliderCallback and
    /// builds gunControllers. It also sets Rigidbody interpolation and continuous collision,
    /// because position is moved with MovePosition from Update. It runs before Start, whose
    /// UpdateEngineSound call needs the audio sources that LoadAudios creates here.
    /// </summary>
    private void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
        settings = GameObject.FindGameObjectWithTag(Settings.TAG).GetComponent<Settings>();

        if (!frontCollider)
            Debug.LogError("Front hit collider not set");

        frontCollider.GetComponent<VehicleHitController>().RegisterTriggerEnterCallback(FrontColliderCallback);

        if (gunList != null && gunList.Count > 0)
        {
            gunControllers = new GunController[gunList.Count];

            for (int i = 0; i < gunList.Count; i++)
            {
                gunControllers[i] = gunList[i].GetComponent<GunController>();
            }
        }

        rigidBody = transform.GetComponent<Rigidbody>();
        rigidBody.interpolation = RigidbodyInterpolation.Interpolate;
        rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

        LoadAudios();
    }

    /// <summary>
    /// Reuses the AudioSource already on the object for the engine and adds a new AudioSource for
    /// each effect clip loaded from Resources, so effects can play over each other and over the
    /// engine.
    /// </summary>
    void LoadAudios()
    {
        //Load engine audio source
        engineAudioSource = GetComponent<AudioSource>();
        engineAudioSource.volume = engineVolumePreset;

        //Load collectible audio source
        collectibleAudioSource = gameObject.AddComponent<AudioSource>();
        collectibleAudio = Resources.Load("SFX/collect") as AudioClip;
        collectibleAudioSource.clip = collectibleAudio;
        collectibleAudioSource.volume = collectiblesVolumePreset;

        //Load crash audio source
        vehicleCrashAudioSource = gameObject.AddComponent<AudioSource>();
        vehicleCrashAudio = Resources.Load("SFX/vehicle_crash") as AudioClip;
        vehicleCrashAudioSource.clip = vehicleCrashAudio;
        vehicleCrashAudioSource.volume = vehicleCrashVolumePreset;

        //Load side fire audio source
        sideFireAudioSource = gameObject.AddComponent<AudioSource>();
        sideFireAudio = Resources.Load("SFX/VehicleSlideOnFence") as AudioClip;
        sideFireAudioSource.clip = sideFireAudio;
        sideFireAudioSource.volume = vehicleSlideVolumePreset;
    }

    // Use this for initialization
    void Start()
    {
        // Start also runs from Reset, so this returns speed, timers, collision state and the front
        // hit animation to their starting values, reloads saved vehicle data and sets the state
        // back to GameStarted. UpdateEngineSound(true) zeroes pitch and then adds 1.2 × 0.0007.
        speedInc = 0.0007f;
        nextSpeed = speed = initialSpeed;
        UpdateEngineSound(true);

        vehicle = GetComponent<Vehicle>();

        groundController = gameController.GetGroundController();

        fenceController = groundController.GetFenceController();

        timeElapsed = 0;
        // With an empty or missing list the setter ignores this assignment and the old index
        // stays.
        speedPointer = 0;
        tempVector = Vector3.zero;

        collided = false;
        frontCollider.ShowHitAnimation(false);

        // Bounds are in world space, so the measured width reflects the object's current scale and
        // rotation.
        vehicleWidth = transform.GetComponent<Collider>().bounds.size.x;
        vehicleLength = transform.GetComponent<Collider>().bounds.size.z;

        // Runs after vehicle is fetched, since it reads the vehicle name.
        UpdateVehicle();

        GameController.SetGameState(GameState.GameStarted);
    }

    /// <summary>
    /// Applies saved color and gun ownership to the vehicle and reports unowned guns to
    /// gameController. With saved data, each GunType is enabled or disabled from this vehicle's
    /// purchase map; without it, every gun except the settings' default gun is disabled. If the
    /// saved data has no color for this vehicle, the method returns before touching guns or calling
    /// UpdateDisabledGuns.
    /// </summary>
    void UpdateVehicle()
    {
        List<GunType> disabledGuns = new List<GunType>();

        VehicleData vehicleData = null;
        Debug.Log("Loading vehicle data..");
        if (DataManager.LoadVehicleData())
        {
            vehicleData = DataManager.GetVehicleData();

            Dictionary<VehicleName, VehicleBodyColor> colors = vehicleData.GetPlayerVehicleColors();
            Dictionary<VehicleName, Dictionary<GunType, bool>> gunPurchaseStatus = vehicleData.GetGunPurchaseStatus();

            if (colors != null && colors.ContainsKey(vehicle.GetVehicleName()))
            {
                vehicle.SetColor(colors[vehicle.GetVehicleName()]);
                Debug.Log("Setting color " + colors[vehicle.GetVehicleName()] + " for " + vehicle.GetVehicleName());
            }
            else
            {
                Debug.Log("Unable to find color information for player vehicle:" + vehicle.GetVehicleName() + "!");
                return;
            }

            if (gunPurchaseStatus != null && gunPurchaseStatus.ContainsKey(vehicle.GetVehicleName()))
            {
                Dictionary<GunType, bool> purchaseStatus = gunPurchaseStatus[vehicle.GetVehicleName()];
                if (purchaseStatus != null)
                {
                    GunType[] gunTypes = (GunType[])System.Enum.GetValues(typeof(GunType));
                    foreach (GunType gunType in gunTypes)
                    {
                        // The map is indexed by every enum value, so it needs a key for each
                        // GunType.
                        vehicle.SetGunEnabled(gunType, purchaseStatus[gunType]);

                        if (purchaseStatus[gunType] == false)
                        {
                            disabledGuns.Add(gunType);
                        }
                    }
                }
            }
        }
        else
        {
            GunType[] gunTypes = (GunType[])System.Enum.GetValues(typeof(GunType));
            foreach (GunType gunType in gunTypes)
            {
                //Show default gun
                if (gunType == gameController.GetSettings().DefaultGun)
                {
                    continue;
                }

                vehicle.SetGunEnabled(gunType, false);
                disabledGuns.Add(gunType);
            }
        }

        gameController.UpdateDisabledGuns(disabledGuns);
    }

    /// <summary>
    /// Clamps to -1..1, so 1.7 becomes 1; Update reads the new value on its next frame.
    /// </summary>
    public void SetInputValue(float value)
    {
        inputValue = Mathf.Clamp(value, -1.0f, 1.0f);
    }

    /// <summary>
    /// Only the output is zeroed; pastInputValue and smoothValue keep their values, so the next
    /// SmoothInput eases from 0 toward the current input.
    /// </summary>
    void SmoothInputReset()
    {
        pastSmoothValue = 0f;
    }

    /// <summary>
    /// Eases the returned value from its previous result toward inputValue. A change of input
    /// resets the blend factor to 0, so that call returns the previous value unchanged. While input
    /// holds, each call adds deltaTime × 0.35 to the factor, and Mathf.SmoothStep blends further.
    /// Update calls this several times per frame, and every call advances the factor. Example: from
    /// 0 toward 1 with factor 0.5, SmoothStep eases to 0.5.
    /// </summary>
    float SmoothInput()
    {
        if (inputValue != pastInputValue)
        {
            smoothValue = 0;
        }
        else
        {
            smoothValue += Time.deltaTime * smoothStep;
        }

        smoothValue = Mathf.Clamp(smoothValue, 0f, 1f);
        pastSmoothValue = Mathf.SmoothStep(pastSmoothValue, inputValue, smoothValue);

        pastInputValue = inputValue;

        return pastSmoothValue;
    }

    /// <summary>
    /// Called on every Update to move each volume one step toward 0 when disabled, or toward its
    /// preset when enabled; at 0.01 per frame the engine takes 50 frames to fall from 0.5 to 0. A
    /// false playVehicleSounds forces the fade-down path even while the game runs.
    /// </summary>
    void VehicleSounds(bool enable)
    {
        enable = enable && playVehicleSounds;
        if (!enable)
        {
            if (engineAudioSource.volume > 0f)
                engineAudioSource.volume -= 0.01f;

            if (collectibleAudioSource.volume > 0f)
                collectibleAudioSource.volume -= 0.1f;

            if (vehicleCrashAudioSource.volume > 0f)
                vehicleCrashAudioSource.volume -= 0.01f;

            if (sideFireAudioSource.volume > 0f)
                sideFireAudioSource.volume -= 0.1f;
        }
        else
        {
            if (engineAudioSource.volume < engineVolumePreset)
                engineAudioSource.volume += 0.01f;

            if (collectibleAudioSource.volume < collectiblesVolumePreset)
                collectibleAudioSource.volume += 0.1f;

            if (vehicleCrashAudioSource.volume < vehicleCrashVolumePreset)
                vehicleCrashAudioSource.volume += 0.1f;

            if (sideFireAudioSource.volume < vehicleSlideVolumePreset)
                sideFireAudioSource.volume += 0.1f;
        }
    }

    /// <summary>
    /// Static switch for all player vehicles and, through GunController, for gun sounds; the volume
    /// change happens gradually in each vehicle's Update.
    /// </summary>
    public static void EnableSounds(bool enable)
    {
        playVehicleSounds = enable;
        GunController.EnableSounds(enable);
    }

    /// <summary>
    /// A reset zeroes pitch first. While gearShifting is set, pitch drops 10% per frame, and every
    /// call then adds speed × speedInc. At speed 1.2 that is 0.00084 per frame until pitch passes
    /// 1, after which speedInc drops to 0.00006 and the climb slows about twelvefold.
    /// </summary>
    void UpdateEngineSound(bool reset)
    {
        if (reset)
        {
            engineAudioSource.pitch = 0f;
        }
         
        if(gearShifting)
        {
            engineAudioSource.pitch *= 0.9f;
        }

        engineAudioSource.pitch += speed * speedInc;
        if(engineAudioSource.pitch > 1.0f)
        {
            speedInc = 0.00006f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Paused or over states fade sounds and skip all movement; GameStarted fades sounds in;
        // any other state runs movement with volumes left as they are.
        switch(GameController.GetGameState())
        {
            case GameState.GamePaused:
            case GameState.GameOver:
                VehicleSounds(false);
                return;
            case GameState.GameStarted:
                VehicleSounds(true);
                break;
            default:
                break;
        }

        // Closes 1% of the gap each frame, so speed 1.2 heading to 2.2 becomes 1.21.
        speed = Mathf.Lerp(speed, nextSpeed, 0.01f);

        UpdateEngineSound(false);

        timeElapsed += Time.deltaTime;

        bool canVehicleTurn = CanVehicleTurn();

        // Sideways motion runs when there is no collision, or when the fence check allows the
        // input direction; only in that case can ShiftSpeed advance a gear.
        if (!collided || canVehicleTurn)
        {
            // The x offset is applied per frame: smoothed input 0.2 × turnSpeed 5 moves the
            // Rigidbody 1 unit.
            tempVector.Set(SmoothInput() * turnSpeed, 0, 0);
            rigidBody.MovePosition(transform.position + tempVector);

            ShiftSpeed(+1);
        }
        //When impacted from left or right side of the fence, don't process input
        else
        {
            SmoothInputReset();
        }

        //When hit by an obstacle use steep tilting and when fence is intact use smooth tilting
        if (!collided)
        {
            //If speed changes, do some steep animation
            if(gearShifting)
            {
                // The first branch raises downTiltAngle, the second lowers upTiltAngle, and the
                // third ends the animation and clears gearShifting.
                if(downTiltAngle < downTiltAngleMax)
                {
                    downTiltAngle += downTiltAngleMax * Time.deltaTime * downTiltSpeed;
                    tempVector.Set(downTiltAngle, 0, SmoothInput() * bodyTiltAngle);
                }
                else if(upTiltAngle > -(upTiltAngleMax + downTiltAngleMax))
                {
                    upTiltAngle -= upTiltAngleMax * Time.deltaTime * upTiltSpeed;
                    tempVector.Set(upTiltAngle, 0, SmoothInput() * bodyTiltAngle);
                }
                else
                {
                    upTiltAngle = 0;
                    downTiltAngle = 0;
                    gearShifting = false;
                    // Uses the value SmoothInput already produced this frame instead of advancing
                    // it again.
                    tempVector.Set(0, 0, pastSmoothValue * bodyTiltAngle);
                }
            }
            else
            {
                // Adds a slight nose tilt in proportion to the turn: full input gives |1 × 8 ×
                // 0.02| = 0.16 degrees of pitch and 8 degrees of roll.
                tempVector.Set(Mathf.Abs(SmoothInput() * bodyTiltAngle * 0.02f), 0, SmoothInput() * bodyTiltAngle);
            }

            // Body angles are set absolutely each frame, not accumulated.
            vehicleBody.localEulerAngles = tempVector;
        }

        //Give a steering rotation around the y axis when turning
        if (canVehicleTurn)
        {
            // The yaw target is clamped to ±maxSteerAngle; full input reaches 8 degrees, and Slerp
            // covers deltaTime × 7.5 of the remaining rotation per frame.
            tempVector.Set(0, Mathf.Clamp(SmoothInput() * maxSteerAngle * steeringSpeed, -maxSteerAngle, maxSteerAngle), 0);
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(tempVector), Time.deltaTime * 7.5f);
        }
        else
        {
            // When steering is refused, the vehicle eases back toward identity rotation by a
            // fraction equal to deltaTime each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.identity, Time.deltaTime);
        }
        
        UpdateWheel();
    }

    /// <summary>
    /// Returns true only if all four wheels and the body are active themselves; the activity of
    /// their parents is not checked.
    /// </summary>
    public bool IsVehicleVisible()
    {
        if (!frontLeftWheel.gameObject.activeSelf || !frontRightWheel.gameObject.activeSelf || 
            !rearLeftWheel.gameObject.activeSelf || !rearRightWheel.gameObject.activeSelf || 
            !vehicleBody.gameObject.activeSelf)
            return false;
        
        return true;
    }

    /// <summary>
    /// Toggles the same five objects that IsVehicleVisible checks.
    /// </summary>
    public void ShowVehicle(bool show)
    {
        frontLeftWheel.gameObject.SetActive(show);
        frontRightWheel.gameObject.SetActive(show);
        rearLeftWheel.gameObject.SetActive(show);
        rearRightWheel.gameObject.SetActive(show);
        vehicleBody.gameObject.SetActive(show);
    }
    
    /// <summary>
    /// Asks fenceController about fences near the vehicle position. A result of -1 blocks negative
    /// input and 1 blocks positive input; zero input, and any other result, allow turning.
    /// </summary>
    bool CanVehicleTurn()
    {
        int fenceStatus = fenceController.IsNearFence(15, transform.position);
    
        switch(fenceStatus)
        {
            case -1:
                //Near left fence, don't allow left
                if (inputValue < 0)
                    return false;
                
                return true;
    
            case 1:
                //Near right fence, don't allow right
                if (inputValue > 0)
                    return false;
                
                return true;
            default:
                break;
        }
    
        return true;
    }

    /// <summary>
    /// Advances one gear when time passes the current threshold and the pointer is not already at
    /// the last entry. Example: thresholds [10, 25], pointer 0, speedStep 1. After 10 s the pointer
    /// becomes 1 and nextSpeed rises from 1.2 to 2.2. The last entry is never passed, so at most
    /// Count-1 shifts occur.
    /// </summary>
    void ShiftSpeed(int shift)
    {
        //When time has elapsed, shift to next speed
        if (timeElapsed > speedShiftInSeconds[speedPointer] && speedPointer != speedShiftInSeconds.Count - 1)
        {
            speedPointer += shift;
            nextSpeed += shift * speedStep;
            gearShifting = true;
        }
    }
    
    /// <summary>
    /// Spins all four wheels about their local x by speed × wheelRotationSpeed degrees per frame.
    /// Front wheels steer through their parent transforms using the raw inputValue, so they respond
    /// at once while the body uses smoothed input. Released input lerps each parent 10% toward
    /// identity per frame.
    /// </summary>
    void UpdateWheel()
    {
        if (frontLeftWheel)
        {
            tempVector.Set(speed * wheelRotationSpeed, 0, 0);
            frontLeftWheel.Rotate(tempVector);

            if (inputValue != 0)
            {
                // Only the parent's local yaw changes, and its x and z are kept; full input gives
                // 16 × 0.8 = 12.8 degrees.
                frontLeftWheel.parent.localEulerAngles = new Vector3(frontLeftWheel.parent.localEulerAngles.x, Mathf.Clamp(inputValue * maxWheelTurnAngle * steeringSpeed, -maxWheelTurnAngle, maxWheelTurnAngle), frontLeftWheel.parent.localEulerAngles.z);
            }
            else
            {
                frontLeftWheel.parent.rotation = Quaternion.Lerp(frontLeftWheel.parent.rotation, Quaternion.identity, wheelTurnBackSpeed);
            }
        }
        if (frontRightWheel)
        {
            tempVector.Set(speed * wheelRotationSpeed, 0, 0);
            frontRightWheel.Rotate(tempVector);
            
            if (inputValue != 0)
            {
                frontRightWheel.parent.localEulerAngles = new Vector3(frontRightWheel.parent.localEulerAngles.x, Mathf.Clamp(inputValue * maxWheelTurnAngle * steeringSpeed, -maxWheelTurnAngle, maxWheelTurnAngle), frontRightWheel.parent.localEulerAngles.z);
            }
            else
            {
                frontRightWheel.parent.rotation = Quaternion.Lerp(frontRightWheel.parent.rotation, Quaternion.identity, wheelTurnBackSpeed);
            }
        }
        if (rearLeftWheel)
        {
            rearLeftWheel.Rotate(speed * wheelRotationSpeed, 0, 0);
        }
        if (rearRightWheel)
        {
            rearRightWheel.Rotate(speed * wheelRotationSpeed, 0, 0);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Logs every collision, discarded layers included.
        Debug.Log("collision object:" + collision.gameObject.name);

        //Ignores all those objects with the layers which are asscoiated with discard layers
        if (!Utility.IsInLayer(collision.gameObject.layer, collisionDiscard))
        {
            collided = true;
            Utility.SetCollisionLayer(collision.gameObject.layer, ref collisionLayer);
        }
    }

    /// <summary>
    /// Runs each physics step while contact lasts. Fence and vehicle layers show scrape effects on
    /// the side where the contact lies; other layers do nothing here.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        //If game is in over state, don't do any collision animation
        if (GameController.GetGameState() == GameState.GameOver)
            return;

        CollisionLayers collidedWith = CollisionLayers.None;
        // A fresh None value on each call, so a layer recorded earlier cannot affect this check.
        Utility.SetCollisionLayer(collision.gameObject.layer, ref collidedWith);

        if (collidedWith == CollisionLayers.FenceLeft ||
            collidedWith == CollisionLayers.FenceRight ||
            collidedWith == CollisionLayers.Vehicle)
        {
            // Only the first contact point is examined. Its world-space x is compared with half
            // the collider width: with width 2, x ≤ -1 counts as left and x ≥ 1 as right, and
            // anything in between lights no sparks.
            ContactPoint contactPoint = collision.contacts[0];
            bool hitFromLeft = contactPoint.point.x <= -vehicleWidth * 0.5f;
            bool hitFromRight = contactPoint.point.x >= vehicleWidth * 0.5f;

            if (hitFromLeft)
            {
                if (scratchFireLeft)
                {
                    scratchFireLeft.SetActive(true);
                }

                // Checking isPlaying keeps the scrape clip from restarting on every physics step.
                if(!sideFireAudioSource.isPlaying)
                    sideFireAudioSource.Play();
            }

            if (hitFromRight)
            {
                if (scratchFireRight)
                {
                    scratchFireRight.SetActive(true);
                }

                if (!sideFireAudioSource.isPlaying)
                    sideFireAudioSource.Play();
            }
        }
    }

    /// <summary>
    /// Any exit stops the scrape sound and hides both spark effects, even for discarded layers;
    /// only non-discarded exits clear collided.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        sideFireAudioSource.Stop();
        //Ignores all those objects with the layers which are asscoiated with discard layers
        if (!Utility.IsInLayer(collision.gameObject.layer, collisionDiscard))
        {
            collided = false;
        }

        if(scratchFireLeft && scratchFireLeft.activeSelf)
        {
            scratchFireLeft.SetActive(false);
        }

        if(scratchFireRight && scratchFireRight.activeSelf)
        {
            scratchFireRight.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // The body and the front-hit trigger can both touch a collectible in one step: it is taken once.
        if (collider.enabled && collider.gameObject.tag == CollectibleController.TAG)
        {
            // Disabling the collider before any other work makes the second trigger in the same
            // step fail the enabled check.
            collider.enabled = false;
            CollectibleController collectible = collider.gameObject.GetComponent<CollectibleController>();
            CollectibleType collectibleType = collectible.GetCollectibleType();

            //Destory collectible game object
            collectible.Destroy();
            //Update collectible count
            gameController.UpdateCollectible(collectibleType, collectible.GetCount(), true, true);

            //Change the vehicle properties depending collectible type
            UpdateVehicleProperties(collectibleType);

            // Overlapping pickups do not restart the collect sound while it is still playing.
            if (!collectibleAudioSource.isPlaying)
                collectibleAudioSource.Play();
        }
    }

    /// <summary>
    /// Sets each SimpleGun, M134 and MissileLauncher controller's bullets to gameController's
    /// current collectible count for its ammo type; guns of any other type keep their count.
    /// </summary>
    void UpdateVehicleProperties(CollectibleType collectibleType)
    {
        foreach (GunController gunController in gunControllers)
        {
            if (gunController.GetGunType() == GunType.SimpleGun)
            {
                gunController.SetBulletCount(gameController.GetCollectibleCount(CollectibleType.SimpleGunBullet));
            }
            else if (gunController.GetGunType() == GunType.M134)
            {
                gunController.SetBulletCount(gameController.GetCollectibleCount(CollectibleType.M134Bullet));
            }
            else if (gunController.GetGunType() == GunType.MissileLauncher)
            {
                gunController.SetBulletCount(gameController.GetCollectibleCount(CollectibleType.Missile));
            }
        }
    }

    /// <summary>
    /// Registered on the front trigger in Awake. GameOver makes Update fade sounds and stop
    /// movement, and makes OnCollisionStay skip scrape effects.
    /// </summary>
    public void FrontColliderCallback()
    {
        vehicleCrashAudioSource.Play();

        frontCollider.ShowHitAnimation(true);
        GameController.SetGameState(GameState.GameOver);
    }

    /// <summary>
    /// Acts only while the game is started. After firing, a gun with no bullets left is told to
    /// stop, and selection passes to another gun that still has bullets.
    /// </summary>
    public void FireGun(bool fire)
    {
        if (gameController && GameController.GetGameState() == GameState.GameStarted)
        {
            foreach (GunController gunController in gunControllers)
            {
                if (gunController.GetGunType() == selectedGun)
                {
                    gunController.Fire(fire);

                    if (gunController.GetBulletCount() <= 0)
                    {
                        gunController.Fire(false);
                        SelectAlternateGun();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Picks the first other gun in gunList order that has bullets and tells gameController about
    /// it; if none has bullets, selectedGun stays as it is.
    /// </summary>
    public void SelectAlternateGun()
    {
        foreach (GunController gunController in gunControllers)
        {
            if (gunController.GetGunType() == selectedGun)
            {
                continue;
            }

            if (gunController.GetBulletCount() > 0)
            {
                selectedGun = gunController.GetGunType();
                gameController.ToggleGun(selectedGun);
                return;
            }
        }
    }

    /// <summary>
    /// Updates every controller of the given type; with no match, nothing changes.
    /// </summary>
    public void SetBulletCount(GunType gunType, int bulletCount)
    {
        foreach (GunController gunController in gunControllers)
        {
            if (gunController.GetGunType() == gunType)
            {
                gunController.SetBulletCount(bulletCount);
            }
        }
    }

    /// <summary>
    /// Re-runs Start's initialization, including reloading vehicle data and setting the state to
    /// GameStarted.
    /// </summary>
    public void Reset()
    {
        Start();
    }

    public void SetDefaultGun(GunType gunType)
    {
        selectedGun = gunType;
    }

    public GunType GetDefaultGun()
    {
        return selectedGun;
    }

    public float GetSpeed()
    {
        return speed;
    }

    /// <summary>
    /// Overwrites speed only; nextSpeed is left as it is, so Update eases speed back toward it.
    /// </summary>
    public void SetSpeed(float value)
    {
        speed = value;
    }
}
