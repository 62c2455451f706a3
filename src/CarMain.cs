/*
 * Runs one driving level: it resets shared static flags, records level progress and selects the
 * starting car. Each frame, touch pedals and device tilt become inputs for the selected
 * CarControl, and the GUI draws the mission hint, speedometer, gear box and the pause, success and
 * failed panels. The static bools start, gameover, pause, resume, missionsuccess and missionfailed
 * hold the level's state. GUI buttons flip them, and Update only drives the car while gameover is
 * false. Pedal and tilt values pass through the static forwardValue, reverseValue and steerValue
 * into SendInput, which picks the gear and writes motor, brake and steering onto the car.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CarMain : MonoBehaviour
{
    /// <summary>
    /// Reference resolution the GUI is laid out in. OnGUI scales by screen size divided by these,
    /// so at 2048x1536 every rect given in 1024x768 coordinates is drawn twice as large.
    /// </summary>
    public float originalWidth = 1024;
    public float originalHeight = 768;
    public Vector3 scale;
    /// <summary>
    /// Highest level stored under the PlayerPrefs key LastLevel; Start reads it and CheckLevel
    /// compares it with level.
    /// </summary>
    public int savedlevel = 1;
    public int level;
    /// <summary>
    /// Time.time when the start button is pressed; the success panel subtracts it once to get
    /// elapsedtime.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Elapsed-time thresholds for the star rating. threestartime is tested first, so if it is not
    /// below twostartime, two stars can never be shown.
    /// </summary>
    public float twostartime;
    public float threestartime;
    public Texture zeroStarGUI;
    public Texture oneStarGUI;
    public Texture twoStarGUI;
    public Texture threeStarGUI;
    private bool finished = false;
    /// <summary>
    /// Latches elapsedtime: true until the success panel first computes it, then false so later
    /// OnGUI calls keep that value.
    /// </summary>
    public bool timestauts = true;
    public static bool cammove;
    public float elapsedtime;
    public GameObject arrow;
    /// <summary>
    /// True while the mission hint and start button are shown; WaitToShowDialog clears it for two
    /// seconds on the first OnGUI call.
    /// </summary>
    public static bool start;
    public static bool startTimer;
    public static bool pause;
    public static bool resume;
    public static bool missionfailed;
    public static bool missionsuccess;
    public Texture pausetext;
    public GUIStyle empty;
    public GUIStyle btnstyle;
    public AudioClip btnaudio;
    public static object adstatus;
    public Texture missionhint;
    public GUIStyle startbtn;
    public Texture pausedtext;
    public Texture completedtext;
    public Texture failedtext;
    public GUIStyle homebtn;
    public GUIStyle resumebtn;
    public GUIStyle restartbtn;
    public GUIStyle nextbtn;
    /// <summary>
    /// Makes WaitToShowDialog's delay run only on its first call, even though OnGUI starts it every
    /// call.
    /// </summary>
    public bool waiting = false;

    /// --------Car Setup For Main Control------///
    public CarControl[] Cars;
    /// <summary>
    /// Index into Cars of the car selected at Start; values past the end are clamped to the last
    /// car.
    /// </summary>
    public int startupCar = 0;
    public CarControl getSelectedCar() { return m_Car; }
    public CameraControl MainCamera;
    public Light MainLight;
    public bool reverseRequiresStop = true;
    /// <summary>
    /// While true, Update ignores pedals and tilt; it stays true until the start button is pressed.
    /// </summary>
    public static bool gameover = true;
    public static bool vol = true;
    public Rigidbody Payload;
    public float slowTime = 0.25f;
    public bool showHelp = false;
    public bool guiEnabled = true;
    public GUIStyle BigTextStyle;
    public GUIStyle TextStyle;
    public GUIStyle BoxStyle;
    public GUISkin guiSkin;
    /// <summary>
    /// Threshold used by SendInput. In the stop-required branch it is compared with squared forward
    /// speed, so 0.2 there means about 0.45 m/s; elsewhere it is compared with speed and pedal
    /// values directly.
    /// </summary>
    private static float GEARSPEEDMIN = 0.2f;
    private int m_currentCar;
    private CarControl m_Car;	// Our current car
    private CarTelemetry m_CarTelemetry;
    private CarSettings m_CarSettings;
    private CarCameras m_CarCameras;
    private CarSound m_CarSound;
    /// <summary>
    /// Previously selected car, kept by SelectCar when another car replaces it.
    /// </summary>
    private CarControl m_SecondaryCar;

    /// --------Car Setup For Touch Control------///
    public Texture2D[] btn_accelerator;
    public Texture2D[] btn_brake;
    public GUITexture accelerator;
    public GUITexture brake;
    /// <summary>
    /// Static so the static SendInput can read them. Touch handling sets the pedal values to
    /// exactly 0 or 1, and steerValue is the device's tilt along x.
    /// </summary>
    public static float steerValue;
    public static float forwardValue;
    public static float reverseValue;
    public GUIStyle textshown;
    public string s;
    /// <summary>
    /// Carries the brakeRelease value returned by SendInput from one frame to the next.
    /// </summary>
    private bool m_bBrakeRelease;
    /// <summary>
    /// Finger ids that last pressed each pedal, so only that finger's lift releases it.
    /// </summary>
    private int m_AcceleratorFinger;
    private int m_BrakeFinger;
    public void Awake()
    {
        // Needs a GameObject named admob in the scene to receive the message.
        GameObject.Find("admob").SendMessage("RequestInterstitial");
        // Static fields keep their values across level loads, so every flag is reset here for the
        // new level.
        forwardValue = 0;
        reverseValue = 0;
        gameover = true;
        startTimer = false;
        timestauts = true;
        cammove = false;
        start = true;
        // The pause panel's restart and home buttons load a level without resetting
        // Time.timeScale, so it is restored to 1 here.
        Time.timeScale = 1;
        adstatus = true;
        pause = false;
        resume = true;
        missionfailed = false;
        missionsuccess = false;

    }
    public void Start()
    {
        PlayerPrefs.SetInt("missionFailed", 0);
        cammove = false;
        // Build index of the running level, compared with the saved value in CheckLevel, which
        // must run after both are read.
        level = Application.loadedLevel;
        savedlevel = PlayerPrefs.GetInt("LastLevel");
        CheckLevel();
        m_CarTelemetry = GetComponent(typeof(CarTelemetry)) as CarTelemetry;
        // Set Up the first Car
        m_currentCar = startupCar;
        // Only the upper bound is clamped: startupCar 5 with three cars selects index 2.
        if (m_currentCar >= Cars.Length)
            m_currentCar = Cars.Length - 1;
        SelectCar(Cars[m_currentCar]);
    }
    public void Update()
    {
        if (!gameover)
        {
            //control
            if (Input.touchCount > 0)
            {
                foreach (Touch t in Input.touches)
                {

                    // A pedal counts as pressed only once a touch is Stationary on it; Began and
                    // Moved frames leave the value unchanged. It is released when the finger that
                    // pressed it ends or is canceled, wherever it lifts.
                    if (t.phase == TouchPhase.Stationary && accelerator.HitTest(t.position))
                    {
                        // Index 1 of each texture array is the pressed look and index 0 is the
                        // released look.
                        accelerator.texture = btn_accelerator[1];
                        forwardValue = 1;
                        m_AcceleratorFinger = t.fingerId;
                    }
                    else if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && t.fingerId == m_AcceleratorFinger)
                    {
                        accelerator.texture = btn_accelerator[0];
                        forwardValue = 0;
                    }
                    if (t.phase == TouchPhase.Stationary && brake.HitTest(t.position))
                    {
                        brake.texture = btn_brake[1];
                        reverseValue = 1;
                        m_BrakeFinger = t.fingerId;
                    }
                    else if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && t.fingerId == m_BrakeFinger)
                    {
                        brake.texture = btn_brake[0];
                        reverseValue = 0;
                    }
                }
            }
            // Steering is read every frame while driving, even with no touches.
            steerValue = Input.acceleration.x;
            // Skipped when the car's settings take external input; otherwise the returned
            // brake-release state is stored for the next frame.
            if (!m_CarSettings.externalInput)
                m_bBrakeRelease = SendInput(m_Car, reverseRequiresStop, m_bBrakeRelease);		
        }
        // Runs regardless of gameover, so the back key quits even while paused.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }


    /// Select a specific car
    public void SelectCar(CarControl Car)
    {
        // This must run before the component fields are reassigned, so that m_CarCameras still
        // refers to the previous car whose look-at point becomes the camera's second target.
        if (m_Car)
        {
            MainCamera.Target2 = m_CarCameras.CameraLookAtPoint;
            m_SecondaryCar = m_Car;
        }
        m_Car = Car;

        m_CarSettings = m_Car.GetComponent(typeof(CarSettings)) as CarSettings;
        m_CarCameras = m_Car.GetComponent(typeof(CarCameras)) as CarCameras;
        m_CarSound = m_Car.GetComponent(typeof(CarSound)) as CarSound;

        if (MainCamera)
            MainCamera.Target = m_Car.transform;
        m_CarCameras.showFixedCams = true;
        m_CarSettings.bypassABS = false;
        if (m_CarTelemetry)
            m_CarTelemetry.Target = Car;
    }

    /// --------Car Command Function--------//
    public static bool SendInput(CarControl Car, bool reverseRequiresStop, bool brakeRelease)
    {
        // Clamped so negative Jump axis values never apply the handbrake.
        float handbrake = Mathf.Clamp(Input.GetAxis("Jump"), 0, 1);
		
        // Forward and sideways components of the car's velocity, plus its spin speed, decide when
        // gears may change.
        float fVel = Vector3.Dot(Car.rigidbody.velocity, Car.transform.forward);
        float tVel = Vector3.Dot(Car.rigidbody.velocity, Car.transform.right);
        float rVel = Car.rigidbody.angularVelocity.magnitude;
        float vel2 = (fVel * fVel);
        float lvel2 = (tVel * tVel);
        float motor = 0;
        float invMotor = 0;

        if (reverseRequiresStop)
        {
            // Stopped with both pedals released: the car goes to neutral and gear changes are
            // unlocked. Pressing the brake pedal next gives reverse (-1), and pressing the
            // accelerator gives forward (1).
            if (vel2 < GEARSPEEDMIN && (forwardValue == 0 && reverseValue == 0))
            {
                brakeRelease = true;
                Car.gearInput = 0;
            }

            if (brakeRelease)
            {
                if (vel2 < GEARSPEEDMIN)
                {
                    // If both pedals are held while stopped, forward is assigned last and wins.
                    if (reverseValue > 0)
                        Car.gearInput = -1;
                    if (forwardValue > 0)
                        Car.gearInput = 1;
                }
                else
                    if (lvel2 < GEARSPEEDMIN && rVel < GEARSPEEDMIN)
                    {
                        if (fVel > 0 && Car.gearInput <= 0)
                            if (forwardValue > 0 || reverseValue > 0)
                                Car.gearInput = 1;
                        if (fVel < 0 && Car.gearInput >= 0)
                            if (forwardValue > 0 || reverseValue > 0)
                                Car.gearInput = -1;
                    }
            }
		
            // In reverse the pedals swap roles. With gearInput -1 and reverseValue 1, motor
            // becomes 1 and brake 0.
            if (Car.gearInput < 0)
            {
                motor = reverseValue;
                invMotor = forwardValue;
            }
            else
            {
                motor = forwardValue;
                invMotor = reverseValue;
            }
            // Pressing the pedal opposite the gear locks the gear until the car stops with both
            // pedals released again.
            if (invMotor > 0)
                brakeRelease = false;
        }
        else
        {
            // Direct mode: the gear is chosen fresh each call from forward speed and pedals, with
            // no lock.
            if (fVel > GEARSPEEDMIN)
            {
                Car.gearInput = 1;
                motor = forwardValue;
                invMotor = reverseValue;
            }
            else if (fVel <= GEARSPEEDMIN && reverseValue > GEARSPEEDMIN)
            {
                Car.gearInput = -1;
                motor = reverseValue;
                invMotor = 0;
            }
            else if (forwardValue > GEARSPEEDMIN && reverseValue <= 0)
            {
                Car.gearInput = 1;
                motor = forwardValue;
                invMotor = 0;
            }
            else if (forwardValue > GEARSPEEDMIN)
                Car.gearInput = 1;
            else if (reverseValue > GEARSPEEDMIN)
                Car.gearInput = -1;
            else
                Car.gearInput = 0;
            brakeRelease = false;
        }
        // All four car inputs are written on every call, so a released pedal clears its previous
        // value.
        Car.steerInput = steerValue;
        Car.motorInput = motor;
        Car.brakeInput = invMotor;
        Car.handbrakeInput = handbrake;
        return brakeRelease;
    }

    /// --------Gui Section-----------///
    Rect ScrRect(float x, float y, float wd, float ht)
    {
        return new Rect(x * Screen.width, y * Screen.height, wd * Screen.width, ht * Screen.height);
    }
    void GUIBoxedText(Rect pos, string text, GUIStyle textStyle, Color textColor)
    {
        GUI.Box(pos, string.Empty);
        // The shared style is recolored only for this label and then restored, so other users of
        // it keep their color.
        Color oldColor = textStyle.normal.textColor;
        textStyle.normal.textColor = textColor;
        GUI.Label(pos, text, textStyle);
        textStyle.normal.textColor = oldColor;
    }
    public void OnGUI()
    {
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1f;

        // Saved so the scaled matrix is undone after all panels are drawn.
        Matrix4x4 svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        // Started on every OnGUI call, but only the first run has any effect; it hides the hint
        // for two seconds and then shows it.
        StartCoroutine(WaitToShowDialog());

        if (start == true)
        {
            GUI.DrawTexture(new Rect(170, 120, 690, 450), missionhint);
            GUI.Label(new Rect(257, 300, 100, 20), s, textshown);

            if (GUI.Button(new Rect(430, 430, 200, 100), string.Empty, startbtn))
            {
                gameover = false;
                startTimer = true;
                start = false;
                // Driving starts here: Update begins taking input and the run's timer starts.
                startTime = Time.time;
                // Button sounds play only when the music preference is 1.
                if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
            }
        }
        else
        {
            //GUI bar and truck speed and gear box
            GUI.skin = guiSkin;
            CarControl car = getSelectedCar();
            Rect rc = ScrRect(0.25f, 0.89f, 0.35f, 0.2f);
            // Speed uses only the forward and sideways components, ignoring vertical motion. At 10
            // m/s it shows 36 (km/h) and 22 mph.
            float velocity = new Vector2(Vector3.Dot(car.rigidbody.velocity, car.transform.forward), Vector3.Dot(car.rigidbody.velocity, car.transform.right)).magnitude;
            GUI.Label(new Rect(rc.x, rc.y, 70, 40), string.Format("{0:0.}", velocity * 3.6f), BigTextStyle);
            string gs = null;
            int gear;
            if (m_CarSound)
            {
                gear = m_CarSound.currentGear;
                // Positive gears show their number, negative shows R and zero shows N.
                gs = gear > 0 ? gear.ToString() : gear < 0 ? "R" : "N";
            }
            else
            {
                gear = car.gearInput;
                gs = car.getGear();
            }
            GUI.Label(new Rect(rc.x, rc.y + 42, 70, 40), string.Format("{0:0.} mph", velocity * 2.237f), TextStyle);
            // The box is grey for forward gears, white for reverse and green for neutral.
            GUIBoxedText(new Rect(rc.x - 40, rc.y + 6, 55, 50), string.Format("{0}", gs), BoxStyle,
                    gear > 0 ? new Color(0.6f, 0.6f, 0.6f) : (gear < 0 ? Color.white : new Color(0, 0.5f, 0)));

            //Pause Button
            if (resume && !missionfailed && !missionsuccess)
            {
                if (GUI.Button(new Rect(originalWidth - 150, 90, 120, 120), pausetext, empty))
                {
                    GameObject.Find("admob").SendMessage("ShowInterstitial");
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);

                    gameover = true;
                    // A time scale of 0 freezes physics, and gameover stops Update from sending
                    // input.
                    Time.timeScale = 0;
                    resume = false;
                    pause = true;
                }
            }

            if (pause == true)
            {
                GUI.DrawTexture(new Rect(originalWidth / 2 - 414, originalHeight / 2 - 300, 828, 500), pausedtext);
                if (GUI.Button(new Rect(originalWidth / 2 - 170, originalHeight / 2 - 170, 370, 100), string.Empty, resumebtn))
                {
                    gameover = false;
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Time.timeScale = 1;
                    resume = true;
                    pause = false;
                }
                if (GUI.Button(new Rect(originalWidth / 2 - 170, originalHeight / 2 - 55, 370, 100), string.Empty, restartbtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (GUI.Button(new Rect(originalWidth / 2 - 170, originalHeight / 2 + 60, 370, 100), string.Empty, homebtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    Application.LoadLevel("Menu");// Menu
                }

                // Sent on every OnGUI call while the pause panel is open.
                GameObject.Find("admob").SendMessage("ShowInterstitial");
            }
            if (missionsuccess)
            {
                // These flags are set again on every OnGUI call while the success panel is shown.
                gameover = true;
                Destroy(arrow);
                cammove = true;
                finished = true;
                GUI.DrawTexture(new Rect(originalWidth / 2 - 414, originalHeight / 2 - 300, 828, 500), completedtext);

                if (finished)
                {
                    startTimer = false;
                    // elapsedtime is computed only on the first call, so the rating does not grow
                    // while the panel stays open.
                    if (timestauts)
                    {
                        elapsedtime = Time.time - startTime;
                        timestauts = false;
                    }
                    Debug.Log("start time " + startTime);
                    Debug.Log("elapsed time " + elapsedtime);

                    // A lower time earns more stars: under threestartime three, under twostartime
                    // two, otherwise one.
                    if (elapsedtime < threestartime)
                    {
                        GUI.DrawTexture(new Rect(originalWidth / 2 - 159, originalHeight / 2 - 190, 300, 80), threeStarGUI);
                    }
                    else if (elapsedtime < twostartime)
                    {
                        GUI.DrawTexture(new Rect(originalWidth / 2 - 159, originalHeight / 2 - 190, 300, 80), twoStarGUI);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(originalWidth / 2 - 159, originalHeight / 2 - 190, 300, 80), oneStarGUI);
                    }

                }

                if (GUI.Button(new Rect(350, 310, 318, 76), string.Empty, nextbtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    // Level12 wraps around to Level1; any other level loads the next build index.
                    if (Application.loadedLevelName == "Level12")
                    {
                        Time.timeScale = 1;
                        Application.LoadLevel("Level1");
                    }
                    else
                    {
                        Time.timeScale = 1;
                        Application.LoadLevel(Application.loadedLevel + 1);
                    }
                    GameObject.Find("admob").SendMessage("ShowInterstitial");
                }
                if (GUI.Button(new Rect(350, 395, 318, 76), string.Empty, restartbtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    Time.timeScale = 1;
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (GUI.Button(new Rect(350, 480, 318, 76), string.Empty, homebtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    Time.timeScale = 1;
                    Application.LoadLevel("Menu");// Menu
                    GameObject.Find("admob").SendMessage("ShowInterstitial");
                }

                GameObject.Find("admob").SendMessage("ShowInterstitial");
            }
            if (missionfailed)
            {

                gameover = true;
                cammove = true;
                Destroy(arrow);
                // Freezes the game while failed; each button restores the time scale to 1 before
                // loading.
                Time.timeScale = 0;
                GUI.DrawTexture(new Rect(originalWidth / 2 - 414, originalHeight / 2 - 300, 828, 500), failedtext);

                if (GUI.Button(new Rect(originalWidth / 2 - 140, originalHeight / 2 - 80, 318, 76), string.Empty, restartbtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    Time.timeScale = 1;
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (GUI.Button(new Rect(originalWidth / 2 - 140, originalHeight / 2 + 50, 318, 76), string.Empty, homebtn))
                {
                    if (PlayerPrefs.GetInt("music") == 1) audio.PlayOneShot(btnaudio);
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    Time.timeScale = 1;
                    Application.LoadLevel("Menu");// Menu
                }
                GameObject.Find("admob").SendMessage("ShowInterstitial");
            }

        }
        GUI.matrix = svMat; // restore matrix
    }
    public void CheckLevel()
    {
        // The value is stored only when it is higher: with saved level 5, replaying level 3 leaves
        // it at 5.
        if (level > savedlevel)
            PlayerPrefs.SetInt("LastLevel", level);
    }
    public IEnumerator WaitToShowDialog()
    {
        // WaitForSeconds counts scaled time, so the two seconds do not pass while Time.timeScale
        // is 0.
        if (waiting == false)
        {
            waiting = true;
            start = false;
            yield return new WaitForSeconds(2);
            start = true;
        }
    }
}
