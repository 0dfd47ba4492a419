/*
 * Runs a whole portrait touch game as one state machine. Each frame Update records the first touch
 * and the Escape key, then calls the handler for the current Phase_type, and OnGUI paints the top
 * bar, time bar, scores and message box over the scene. A round climbs stacked stages of a ladder
 * grid built by SetupStage: releasing a touch picks a lane, the character climbs and follows every
 * rung it meets, obstacles cost time, and an empty clock ends the round. Overlays are shown and
 * hidden by shifting their objects along z, and phase, history and history_2 record where each
 * overlay or wait returns to. Assets arrive through the loader coroutine, and the shared scratch
 * fields i to m, f and pos are overwritten by almost every method.
 */
using UnityEngine;                      // Unity
using System.Collections;               // Coroutine
using UnityEngine.UI;                   // UI

/// <summary>
/// Every sprite object and AudioSource this class drives is created in FirstSetup, so those fields
/// are null until Start has run.
/// </summary>
public class Main : MonoBehaviour {

    /// <summary>
    /// Holds the loader enumerator started at the end of FirstSetup.
    /// </summary>
    IEnumerator coroutine;

    /// <summary>
    /// BGM, Failed and Happy follow IAPHandler.volume_Music, and the other sources follow
    /// volume_Sound; Phase_Settings toggles both groups. Obstacles, Poop, Failed and Happy get
    /// their clips only once loader reaches them.
    /// </summary>
    AudioSource                 BGM;
    AudioSource                 Failed;
    AudioSource                 Happy;
    AudioSource                 GameStart;
    AudioSource                 Click_tock;
    AudioSource                 Obstacles;
    AudioSource                 Poop;
    /// <summary>
    /// screen is a sprite scaled 20 × 20 that dims the scene behind open popups; during purchase,
    /// ad, rate, share and restore waits it is pulled 10 units nearer so it also covers the popup.
    /// </summary>
    GameObject                  screen;
    GameObject                  Title;
    GameObject                  TouchStart;
    GameObject                  Button_Settings;
    GameObject                  Button_MoreGames;
    GameObject                  Button_Purchase;
    GameObject                  Button_WatchAd;
    GameObject                  Button_Home;                        // Button Crying & Happy
    GameObject                  Button_Replay;                        // Button Crying & Happy
    GameObject                  Button_Facebook;                        // Button Crying & Happy
    /// <summary>
    /// Dialog is one sliced panel shared by the settings, game-over, ending and out-of-AP popups;
    /// each Popup_ method resizes it and rewrites its two child text objects.
    /// </summary>
    GameObject                  Dialog;
    GameObject                  Dialog_title;
    GameObject                  Dialog_content;
    GameObject                  settings_Music;
    GameObject                  settings_Sound;
    GameObject                  settings_RestorePurchase;
    GameObject                  checkbox_Music;
    GameObject                  checkbox_Sound;
    /// <summary>
    /// Todd is the climbing sprite in the stage; Todd_Dialog is the separate portrait placed inside
    /// popups.
    /// </summary>
    GameObject                  Todd;
    GameObject                  Todd_Dialog;
    /// <summary>
    /// area and stage, each 0 to 9, index the 100-entry tables below as 10 * area + stage, and a
    /// stage's grid starts at world y 140 * area + 14 * stage. Example: area 2, stage 3 uses entry
    /// 23 and starts at y 322.
    /// </summary>
    int                         area;
    int                         stage;

    /// <summary>
    /// Incremented by every PrepareGame; the rate prompt in Phase_GameOver and Phase_Ending checks
    /// for the value 2.
    /// </summary>
    public static int           PlayCount;
    /// <summary>
    /// Metres shown in the top bar: 100 per finished area, 10 per finished stage, plus progress
    /// inside the current stage. Set to 1000 on clearing the last area.
    /// </summary>
    public static int           score               = 0;

    /// <summary>
    /// Screen-space rectangles computed once in FirstSetup from a 1080 × 1920 reference column
    /// centred on the screen; they do not update if the screen size changes later.
    /// </summary>
    Rect                        UI_banner;
    Rect                        UI_Top;
    Rect                        UI_AP;
    Rect                        UI_Time_Bar;
    Rect                        UI_ScoreBox;
    Rect                        UI_LetterBox_Left;
    Rect                        UI_LetterBox_Right;
    Rect                        UI_MessageBox;
    Rect                        UI_MessageBox_Shadow;
    Rect                        UI_MessageText;

    /// <summary>
    /// While true, OnGUI dims the banner and top bar so the screen-space UI matches the dimmed
    /// scene behind a popup.
    /// </summary>
    bool                        UI_screen           = false;
    /// <summary>
    /// OnGUI slides the full-length bar left from this point as time is spent.
    /// </summary>
    float                       UI_Time_bar_left;                       // Time bar's left end point.

    GUIStyle                    GUI_AP;
    GUIStyle                    GUI_Time;
    GUIStyle                    GUI_Score;
    GUIStyle                    GUI_HighScore;

    /// <summary>
    /// Seconds for the clock. A round starts with time_limit, play drains real time, each obstacle
    /// removes 2 * penalty_time (0.8) at once and then pauses for penalty_time, and each stage
    /// change refills about bonus_time. speed is the climb in world units per second.
    /// </summary>
    float                       time_limit          = 10f;
    float                       time_left           = 10f;
    float                       speed               = 20f;
    float                       bonus_time          = 2.5f;
    float                       penalty_time        = 0.4f;

    /// <summary>
    /// 7 × 13 grids for the current stage: the first index is world x + 3 (lanes span x -3 to 3),
    /// the second is the row above the stage base. map_info holds 0 empty, 2 lane, 3 left rung end,
    /// 4 right rung end and 1 rung interior; map_info_2 marks the route to the open exit;
    /// map_info_obstacles holds 1 for grid obstacles and 2 for top-row blockers.
    /// </summary>
    int[,]                      map_info            = new int[7, 13];
    int[,]                      map_info_2          = new int[7, 13];
    int[,]                      map_info_obstacles  = new int[7, 13];
    /// <summary>
    /// Lane count per stage. Only 2, 3 and 4 appear, so the lane spacing 6 / (count - 1) is a whole
    /// 6, 3 or 2 and every lane lands on a grid column; any new value has to keep that division
    /// exact.
    /// </summary>
    int[]                       columns             = {2, 2, 3, 3, 3, 2, 2, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
                                                       3, 3, 3, 3, 3, 4, 4, 4, 4, 4};
    /// <summary>
    /// Rungs per stage. Each needs a row from 1 to 10 where both neighbouring lane cells are still
    /// free, and placement retries without limit, so a count has to fit the slots its lane count
    /// offers.
    /// </summary>
    int[]                       rows                = {2, 2, 3, 4, 4, 3, 3, 4, 4, 5,
                                                       3, 3, 4, 4, 5, 3, 4, 4, 5, 6,
                                                       3, 4, 4, 5, 5, 4, 4, 5, 5, 6,
                                                       4, 4, 5, 5, 6, 4, 5, 5, 6, 7,
                                                       4, 5, 5, 6, 6, 5, 5, 6, 6, 7,
                                                       5, 5, 6, 6, 7, 5, 6, 6, 7, 8,
                                                       5, 6, 6, 7, 7, 6, 6, 7, 7, 8,
                                                       6, 6, 7, 7, 8, 6, 7, 7, 8, 9,
                                                       6, 7, 7, 8, 8, 7, 7, 8, 8, 9,
                                                       7, 7, 7, 7, 7, 9, 9, 9, 9, 10};
    /// <summary>
    /// Obstacles scattered on lane cells and rung interiors off the exit route; the count has to
    /// fit the free cells, since placement retries without limit.
    /// </summary>
    int[]                       obstacles_a         = { 1, 1, 1, 1, 2, 1, 1, 2, 2, 5,
                                                        1, 1, 2, 2, 3, 2, 2, 3, 3, 5,
                                                        1, 2, 2, 2, 3, 2, 2, 3, 3, 5,
                                                        2, 2, 3, 3, 3, 3, 3, 3, 3, 5,
                                                        2, 3, 3, 3, 4, 3, 3, 3, 3, 5,
                                                        2, 3, 4, 4, 4, 3, 3, 4, 4, 5,
                                                        3, 3, 4, 4, 5, 3, 4, 4, 4, 5,
                                                        3, 4, 4, 4, 5, 4, 4, 4, 4, 5,
                                                        4, 4, 4, 4, 5, 4, 4, 4, 4, 5,
                                                        5, 5, 5, 5, 5, 5, 5, 5, 5, 5};
    /// <summary>
    /// Blockers on the top row (row 12). They never go on the exit lane, so a stage's count must
    /// stay below its lane count.
    /// </summary>
    int[]                       obstacles_b         = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
                                                        1, 1, 1, 1, 1, 1, 1, 1, 1, 2,
                                                        1, 1, 1, 1, 2, 1, 1, 1, 1, 2,
                                                        1, 1, 1, 1, 2, 1, 1, 1, 1, 3,
                                                        1, 1, 1, 1, 2, 1, 1, 1, 1, 3,
                                                        1, 1, 1, 1, 2, 1, 1, 1, 1, 3,
                                                        1, 1, 1, 1, 2, 1, 1, 1, 1, 3,
                                                        1, 1, 1, 2, 2, 1, 1, 1, 2, 3,
                                                        1, 1, 1, 2, 2, 1, 1, 1, 2, 3,
                                                        1, 1, 2, 2, 2, 3, 3, 3, 3, 3};

    /// <summary>
    /// Text drawn in the message box during Phase_Message. This class only clears it after showing
    /// it.
    /// </summary>
    public static string        message;

    /// <summary>
    /// phase picks the Update handler. history is the phase a popup, wait or obstacle pause returns
    /// to; history_2 keeps the phase that opened the out-of-AP dialog while a purchase or ad wait
    /// reuses history.
    /// </summary>
    Phase_type                  phase;
    Phase_type                  history;
    Phase_type                  history_2;

    /// <summary>
    /// Raised by loader after its first batch; Phase_Title_Start does not leave the title before it
    /// is above zero.
    /// </summary>
    int                         loading_progress    = 0;

    /// <summary>
    /// Frame timer and frame index for Todd's climb cycle, reused for the two-frame portrait in the
    /// game-over and ending popups. Todd_idle_direction is the wandering speed while idle, in units
    /// per second.
    /// </summary>
    float                       Todd_animation_timer;
    int                         Todd_animation_number;
    float                       Todd_idle_direction;

    /// <summary>
    /// Completion flag polled by Phase_Wait and Phase_Wait_Rate. Every wait clears it before
    /// starting, so only a completion after the request counts; this class never sets it true.
    /// </summary>
    public static bool          trigger1            = false;

    /// <summary>
    /// Tint for the blinking start prompt; only its alpha changes.
    /// </summary>
    Color                       Alpha               = Color.white;

    /// <summary>
    /// Input snapshot rebuilt at the top of every Update, so each began, ended or back event is
    /// visible to handlers for one frame only.
    /// </summary>
    bool                        _Input_touched;
    bool                        _Input_touch_began;
    bool                        _Input_touch_ended;
    bool                        _Input_back;
    Vector3                     _Input_touch_pos;
    Vector3                     _Input_touch_delta;

    int                         i;
    int                         j;
    int                         k;
    int                         l;
    int                         m;
    float                       f;
    float                       g;

    Vector3                     pos;

    /// <summary>
    /// Phase timer, reset on entry to each timed phase: title blink, obstacle pause, poop delay and
    /// message display.
    /// </summary>
    float                       timer1;
    float                       timer2;
    float                       timer3;

	void Start () {

        // Start runs before the first Update, so all objects the phase handlers touch exist before
        // any handler runs.
        Application.targetFrameRate = 60;
        FirstSetup();

	}
	
	void Update () {

        // Input

        _Input_touched      = false;
        _Input_touch_began  = false;
        _Input_touch_ended  = false;
        _Input_back         = false;

        if (Input.touchCount > 0 ) {

            _Input_touched      = true;
            // The delta is taken against last frame's world position before that position is
            // replaced; on the first frame of a new touch it measures the jump from where the
            // previous touch ended.
            _Input_touch_delta  = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position) - _Input_touch_pos;
            _Input_touch_pos    = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            // Only the first touch is read. A touch is still counted on its Ended frame, so
            // _Input_touched is also true on the release frame.
            if (Input.GetTouch(0).phase == TouchPhase.Began)    {   _Input_touch_began = true;  }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)    {   _Input_touch_ended = true;  }
        }

        // Unity reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))       {           _Input_back = true;             }

        // Action
        switch (phase) {

            case Phase_type.Init                    :           Phase_init();                   break;
            case Phase_type.Title                   :           Phase_Title();                  break;
            case Phase_type.Title_Start             :           Phase_Title_Start();            break;

            case Phase_type.Stage_Idle              :           Phase_Stage_Idle();             break;
            case Phase_type.Stage_Move_Up           :           Phase_Stage_Move_Up();          break;
            case Phase_type.Stage_Move_Left         :           Phase_Stage_Move_Left();        break;
            case Phase_type.Stage_Move_Right        :           Phase_Stage_Move_Right();       break;
            case Phase_type.Stage_Obstacles         :           Phase_Stage_Obstacles();        break;
            case Phase_type.Stage_Next              :           Phase_Stage_Next();             break;
            case Phase_type.Stage_Poop              :           Phase_Stage_Poop();             break;

            case Phase_type.GameOver                :           Phase_GameOver();               break;
            case Phase_type.Ending                  :           Phase_Ending();                 break;

            case Phase_type.Reset                   :           Phase_Reset();                  break;

            case Phase_type.Settings                :           Phase_Settings();               break;
            case Phase_type.NotEnoughAP             :           Phase_NotEnoughAP();            break;
            // All four store and share waits use one handler; the phase value only records which
            // request is pending.
            case Phase_type.Wait_Purchase           :           Phase_Wait();                   break;
            case Phase_type.Wait_WatchAd            :           Phase_Wait();                   break;
            case Phase_type.Wait_RestorePurchase    :           Phase_Wait();                   break;
            case Phase_type.Wait_Facebook           :           Phase_Wait();                   break;
            case Phase_type.Wait_Rate               :           Phase_Wait_Rate();              break;
            case Phase_type.Message                 :           Phase_Message();                break;
        }
    }

    void OnGUI() {

        // The black cover is drawn only while phase is Reset, which lasts from the frame a popup
        // button moves the camera 40 units up until Phase_Reset runs on the next frame.
        if (phase == Phase_type.Reset) {

            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), ResourcesHandler.tex_black);
        }

        // Draw order sets the layering: banner, bar background, time bar, bar frame, labels, then
        // dimming and the letterboxes on top of everything.
        GUI.DrawTexture(UI_banner, ResourcesHandler.tex_white);

        GUI.DrawTexture(UI_Top, ResourcesHandler.UI_Top_bg);

        // Setting xMin keeps xMax, so the next line restores the full width; the net effect slides
        // the bar left by the spent fraction. Example: scaled width 600, time_left 4 of 10 gives a
        // shift of 600 * 6 / 10 = 360 px, and the frame texture is drawn over it afterwards.
        UI_Time_Bar.xMin = UI_Time_bar_left -   (float)ResourcesHandler.Time_Bar_green.width
                                                * Screen.height / 1920f
                                                * (time_limit - time_left) / time_limit;
        UI_Time_Bar.width = (float)ResourcesHandler.Time_Bar_green.width * Screen.height / 1920f;

        // Green while more than a third of the limit remains (over about 3.33 s of 10), red below
        // that.
        if (time_left * 3f > time_limit) {

            GUI.DrawTexture(UI_Time_Bar, ResourcesHandler.Time_Bar_green);
        }
        else {

            GUI.DrawTexture(UI_Time_Bar, ResourcesHandler.Time_Bar_red);
        }

        GUI.DrawTexture(UI_Top, ResourcesHandler.UI_Top);

        // A result of 100 is shown as infinity, a positive result as a count, and anything else as
        // the min:sec countdown held by IAPHandler.
        i = IAPHandler.check_AP();

        if (i == 100) {

            GUI.Label(UI_AP, "x ∞", GUI_AP);
        }

        else if (IAPHandler.check_AP() > 0) {

            GUI.Label(UI_AP, "x " + i, GUI_AP);
        }

        else {

            GUI.Label(  UI_AP,
                        IAPHandler.AP_min.ToString("00")
                        + ":"
                        + IAPHandler.AP_sec.ToString("00"), GUI_Time);
        }

        // Both labels share UI_ScoreBox; their opposite alignments put the score at the left and
        // the high score at the right.
        GUI.Label(UI_ScoreBox, "SCORE : " + score + "m", GUI_Score);
        GUI.Label(UI_ScoreBox, "HIGH : " + IAPHandler.highscore + "m", GUI_HighScore);

        if (UI_screen) {

            GUI.DrawTexture(UI_banner, ResourcesHandler.tex_screen);
            GUI.DrawTexture(UI_Top, ResourcesHandler.tex_screen);
        }

        // Drawn last so nothing in screen space shows outside the centred 9:16 column.
        GUI.DrawTexture(UI_LetterBox_Left, ResourcesHandler.tex_black);
        GUI.DrawTexture(UI_LetterBox_Right, ResourcesHandler.tex_black);

        if (phase == Phase_type.Message) {

            // The shadow is the same box offset 5 px right and down, drawn first so the white box
            // covers all but that edge.
            GUI.DrawTexture(UI_MessageBox_Shadow, ResourcesHandler.tex_screen);
            GUI.DrawTexture(UI_MessageBox, ResourcesHandler.tex_white);
            GUI.Label(UI_MessageText, message, GUI_AP);
        }
    }

    /// <summary>
    /// Entry to the title from launch: shows the title group and starts the blink timer at zero.
    /// </summary>
    void Phase_init() {

        Popup_Title(true);

        timer1 = 0f;

        phase = Phase_type.Title;
    }

    void Phase_Title() {    // Action @ Title

        // Alpha |sin(2t)| pulses the prompt with a period of π / 2, about 1.57 s.
        timer1 += 2 * Time.deltaTime;
        Alpha.a = Mathf.Abs(Mathf.Sin(timer1));
        TouchStart.GetComponent<SpriteRenderer>().color = Alpha;

        // Any release that misses both buttons starts a round, so the rest of the screen works as
        // the start button.
        if (_Input_touch_ended) {

            if (isTouched(Button_Settings)) {

                Click_tock.Play();

                Popup_Settings(true);

                history = phase;
                phase = Phase_type.Settings;

                return;
            }

            if (isTouched(Button_MoreGames)) {

                Click_tock.Play();

                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

                return;
            }

            // Starting spends one AP. With none left the out-of-AP dialog opens over the
            // still-visible title and keeps Title in history as the phase to return to.
            if (IAPHandler.check_AP() > 0)  {

                IAPHandler.use_AP();

                timer1 = 0f;

                GameStart.Play();
                phase = Phase_type.Title_Start;
            }

            else {

                Popup_NotEnoughAP(true);

                history = phase;
                phase = Phase_type.NotEnoughAP;
            }
        }
    }

    void Phase_Title_Start() {  // Action @ Title to Game animation

        timer1 += Time.deltaTime;

        // Blinks five times faster than on the title to mark the start.
        Alpha.a = Mathf.Abs(Mathf.Sin(timer1 * 10));
        TouchStart.GetComponent<SpriteRenderer>().color = Alpha;

        // Both conditions are needed: 2 s of fast blinking and the loader's first batch, since
        // PrepareGame and SetupStage(0, 0) use the area-0 sprites, tiles and idle frames from that
        // batch.
        if (timer1 > 2f && loading_progress > 0) {

            Popup_Title(false);
            Popup_Game(true);

            PrepareGame();

            phase = Phase_type.Stage_Idle;
        }
    }

    void Phase_Stage_Idle() {

        Todd_animation();

        // Random walk on the wander speed, clamped to ±3 units per second; the next lines keep x
        // inside the lane span -3 to 3.
        Todd_idle_direction += Random.Range(-2f,2f);
        Todd_idle_direction = Mathf.Min(Mathf.Max(Todd_idle_direction, -3f), 3f);

        pos = Todd.transform.position;

        pos.x += Todd_idle_direction * Time.deltaTime;

        pos.x = Mathf.Min(Mathf.Max(pos.x, -3f), 3f);

        if (_Input_touched) {

            // Finds the lane nearest the finger; lane i sits at 6 / (count - 1) * i - 3. Example
            // with 4 lanes (-3, -1, 1, 3) and a touch at x 0.4: distances 3.4, 1.4, 0.6 and 2.6,
            // so f ends at 1.
            f = -3f;

            for (i = 0; i < columns[10 * area + stage]; i++) {

                if (Mathf.Abs(_Input_touch_pos.x - f)
                    > Mathf.Abs(_Input_touch_pos.x - (6 / (float)(columns[10 * area + stage] - 1) * i - 3f))) {

                    f = 6 / (float)(columns[10 * area + stage] - 1) * i - 3f;
                }
            }

            pos.x = f;

            // Until release Todd follows the finger from lane to lane; the release commits the
            // lane and starts the climb.
            if (_Input_touch_ended) {

                phase = Phase_type.Stage_Move_Up;
            }
        }

        Todd.transform.position = pos;

        // The clock keeps draining while the player chooses a lane.
        Time_check();
    }

    void Phase_Stage_Move_Up() {

        Todd_animation();

        pos = Todd.transform.position;

        // At 20 units per second and the 60 fps target a step is about 0.33 units, so the floor
        // test below meets each row boundary on its own frame.
        pos.y += speed * Time.deltaTime;

        // Row index inside the current stage; it is -1 while Todd is still on the start line one
        // row below row 0, and the i >= 0 test skips that row.
        i = Mathf.FloorToInt(pos.y) - (140 * area + 14 * stage);

        // Cells are checked only on the frame y enters a new row, so after a turn the snapped y
        // does not fire the same rung end again.
        if (Mathf.Floor(Todd.transform.position.y) != Mathf.Floor(pos.y) && i >= 0) {

            // A left rung end (3) sends Todd right and a right end (4) sends him left; y is
            // snapped to the rung row so the sideways move runs exactly along it.
            if (map_info[Mathf.FloorToInt(pos.x) + 3, i] == 3) {

                pos.y = Mathf.Floor(pos.y);

                phase = Phase_type.Stage_Move_Right;
            }

            if (map_info[Mathf.FloorToInt(pos.x) + 3, i] == 4) {

                pos.y = Mathf.Floor(pos.y);

                phase = Phase_type.Stage_Move_Left;
            }

            // Row 12 is the top of the stage: stage advances, ten stages carry into the next area,
            // and passing the tenth area ends the game with the fixed score 1000.
            if (pos.y >= (140 * area + 14 * stage + 12)) {

                pos.y = Mathf.Floor(pos.y);

                stage++;

                if (stage == 10) {

                    area++;
                    stage = 0;
                }

                if (area == 10) {

                    score = 1000;
                    BGM.Stop();
                    Happy.Play();

                    Popup_Ending(true);

                    Todd_animation_timer = 0f;
                    Todd_animation_number = 0;

                    phase = Phase_type.Ending;

                    return;
                }

                // Stage_Next scrolls the camera; the new stage's grid is built at the end of this
                // method, after pos has been written back to Todd.
                Todd_idle_direction = 0f;
                phase = Phase_type.Stage_Next;
            }

            // Checked after the top test, so a blocker in row 12 first costs a penalty and leaves
            // history set to Stage_Next, and the pause then resumes into the scroll. The 0.8 s
            // charge is immediate, and the 0.4 s pause keeps draining the clock.
            if (map_info_obstacles[Mathf.FloorToInt(pos.x) + 3, i] > 0) {

                Obstacles.Play();

                timer1 = 0f;
                time_left -= 2f * penalty_time;

                history = phase;
                phase = Phase_type.Stage_Obstacles;
            }
        }

        // Example after finishing area 0 stage 0: stage is already 1, y - 14 + 1 = -1, ceil(-0.77)
        // = 0, so the score is 10. At row 6 of that first stage, ceil(7 / 1.3) = 6.
        score = 100 * area + 10 * stage + Mathf.CeilToInt((pos.y - (140 * area + 14 * stage) + 1f) / 1.3f);

        Todd.transform.position = pos;

        // Runs after the move, so an empty clock replaces any turn chosen above with Stage_Poop.
        Time_check();

        // SetupStage overwrites i, j, k, l, m, f and pos, so it runs last. The history test
        // catches a top-row blocker hit on the same frame that the stage was cleared.
        if (phase == Phase_type.Stage_Next || history == Phase_type.Stage_Next) {

            SetupStage(area, stage);
        }
    }

    void Phase_Stage_Move_Left() {

        Todd_animation();

        pos = Todd.transform.position;

        pos.x -= speed * Time.deltaTime;

        i = Mathf.FloorToInt(pos.y) - (140 * area + 14 * stage);

        // Ceil is used when moving left so the check fires as x passes each whole column. Example
        // from 0: Ceil stays 0 until x drops below -1, then reads -1, -2 and -3.
        if (Mathf.Ceil(Todd.transform.position.x) != Mathf.Ceil(pos.x)) {

            // Reaching the rung's left end (3) snaps x onto that lane and resumes the climb;
            // interior cells (1) are passed over.
            if (map_info[Mathf.CeilToInt(pos.x) + 3, i] == 3) {

                pos.x = Mathf.Ceil(pos.x);

                phase = Phase_type.Stage_Move_Up;
            }

            if (map_info_obstacles[Mathf.CeilToInt(pos.x) + 3, i] > 0) {

                Obstacles.Play();

                timer1 = 0f;
                time_left -= 2f * penalty_time;

                history = phase;
                phase = Phase_type.Stage_Obstacles;
            }
        }

        Todd.transform.position = pos;

        Time_check();
    }

    void Phase_Stage_Move_Right() {

        Todd_animation();

        pos = Todd.transform.position;

        pos.x += speed * Time.deltaTime;

        i = Mathf.FloorToInt(pos.y) - (140 * area + 14 * stage);

        // Mirror of the leftward case with Floor. Example from -3: the check fires as x reaches
        // -2, -1 and 0, turning up at the cell holding 4.
        if (Mathf.Floor(Todd.transform.position.x) != Mathf.Floor(pos.x)) {

            if (map_info[Mathf.FloorToInt(pos.x) + 3, i] == 4) {

                pos.x = Mathf.Floor(pos.x);

                phase = Phase_type.Stage_Move_Up;
            }

            if (map_info_obstacles[Mathf.FloorToInt(pos.x) + 3, i] > 0) {

                Obstacles.Play();

                timer1 = 0f;
                time_left -= 2f * penalty_time;

                history = phase;
                phase = Phase_type.Stage_Obstacles;
            }
        }

        Todd.transform.position = pos;

        Time_check();
    }

    void Phase_Stage_Obstacles() {

        timer1 += Time.deltaTime;

        // Returns to the interrupted move or scroll. Todd is already inside the obstacle cell, so
        // the row or column test that caught it does not fire again.
        if (timer1 > penalty_time) {

            phase = history;
        }

        Time_check();
    }

    void Phase_Stage_Next() {

        pos = Camera.main.transform.position;

        // At 28 units per second the 14-unit stage scrolls in 0.5 s. stage was incremented before
        // this phase began, so the target is the new stage's base + 6.
        pos.y += 28f * Time.deltaTime;

        if (pos.y > (140 * area + 14 * stage + 6f)) {

            pos.y = Mathf.Floor(pos.y);

            // Clearing history here stops Phase_Stage_Move_Up from reading a leftover Stage_Next
            // as a request to build another stage.
            history = Phase_type.Stage_Idle;
            phase = Phase_type.Stage_Idle;
        }

        Camera.main.transform.position = pos;

        pos = Todd.transform.position;

        // Over the 0.5 s Todd drifts about 1 unit, from the old top row (the new base - 2) to
        // about the new base - 1, the start offset PrepareGame also uses; flooring then settles
        // him on a whole row.
        pos.y += 2f * Time.deltaTime;

        if (phase == Phase_type.Stage_Idle) {

            pos.y = Mathf.Floor(pos.y);
        }

        Todd.transform.position = pos;

        // Refills 2 * bonus_time per second of scrolling, so a 0.5 s scroll returns about 2.5 s,
        // capped at the limit.
        time_left += bonus_time * 2 * Time.deltaTime;

        if (time_left > time_limit) {

            time_left = time_limit;
        }
    }

    void Phase_Stage_Poop() {

        timer1 += Time.deltaTime;

        // Keeps the poop sprite on screen for 2 s before the game-over popup.
        if (timer1 > 2f) {

            Failed.Play();

            Popup_GameOver(true);

            Todd_animation_timer = 0f;
            Todd_animation_number = 0;

            phase = Phase_type.GameOver;
        }
    }

    void Phase_GameOver() {

        // On the second round since launch, with IAPHandler.review at 0, a RateHandler object is
        // spawned, the dim screen is pulled in front of the popup, and Wait_Rate returns here once
        // trigger1 is set.
        if (IAPHandler.review == 0 && PlayCount == 2) {

            GameObject GO = new GameObject();
            GO.AddComponent<RateHandler>();

            trigger1 = false;

            pos = screen.transform.position;
            pos.y = Camera.main.transform.position.y;
            pos.z -= 10f;
            screen.transform.position = pos;

            history = phase;
            phase = Phase_type.Wait_Rate;

            return;
        }

        // The crying portrait swaps between its two frames every 0.1 s; subtracting keeps the rate
        // steady when frames run long.
        Todd_animation_timer += Time.deltaTime;

        if (Todd_animation_timer > 0.1f) {

            Todd_animation_timer -= 0.1f;

            Todd_animation_number = 1 - Todd_animation_number;

            Todd_Dialog.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Crying[Todd_animation_number];
        }

        if (_Input_touch_ended) {

            // The camera jump lasts one frame: OnGUI covers it with black, and Phase_Reset then
            // puts the camera back at y 6 and shows the title.
            if (isTouched(Button_Home) || _Input_back) {

                Click_tock.Play();

                Popup_GameOver(false);

                pos = Camera.main.transform.position;
                pos.y += 40f;
                Camera.main.transform.position = pos;

                history = Phase_type.Title;
                phase = Phase_type.Reset;
            }

            if (isTouched(Button_Replay)) {

                // Replay spends an AP and goes through Reset, which calls PrepareGame because
                // history is Stage_Idle.
                if (IAPHandler.check_AP() > 0) {

                    Failed.Stop();
                    Click_tock.Play();

                    IAPHandler.use_AP();

                    Popup_GameOver(false);

                    pos = Camera.main.transform.position;
                    pos.y += 40f;
                    Camera.main.transform.position = pos;

                    history = Phase_type.Stage_Idle;
                    phase = Phase_type.Reset;
                }

                else {

                    // The game-over popup is hidden because the out-of-AP dialog reuses Dialog and
                    // Todd_Dialog; closing that dialog reopens it because history is GameOver.
                    Popup_GameOver(false);
                    Popup_NotEnoughAP(true);

                    history = phase;
                    phase = Phase_type.NotEnoughAP;
                }
            }

            // Sharing is waited on like a purchase: the screen is dimmed, Phase_Wait waits for
            // trigger1, and Phase_Message comes back here.
            if (isTouched(Button_Facebook)) {

                trigger1 = false;

                pos = screen.transform.position;
                pos.y = Camera.main.transform.position.y;
                pos.z -= 10f;
                screen.transform.position = pos;

                history = phase;
                phase = Phase_type.Wait_Facebook;

                FacebookHandler.share();
            }
        }
    }

    /// <summary>
    /// Same flow as Phase_GameOver for a finished run, with the happy portrait alternating at a
    /// slower 0.75 s.
    /// </summary>
    void Phase_Ending() {

        if (IAPHandler.review == 0 && PlayCount == 2) {

            GameObject GO = new GameObject();
            GO.AddComponent<RateHandler>();

            trigger1 = false;

            pos = screen.transform.position;
            pos.y = Camera.main.transform.position.y;
            pos.z -= 10f;
            screen.transform.position = pos;

            history = phase;
            phase = Phase_type.Wait_Rate;

            return;
        }

        Todd_animation_timer += Time.deltaTime;

        if (Todd_animation_timer > 0.75f) {

            Todd_animation_timer -= 0.75f;

            Todd_animation_number = 1 - Todd_animation_number;

            Todd_Dialog.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Happy[Todd_animation_number];
        }

        if (_Input_touch_ended) {

            if (isTouched(Button_Home) || _Input_back) {

                Click_tock.Play();

                Popup_Ending(false);

                pos = Camera.main.transform.position;
                pos.y += 40f;
                Camera.main.transform.position = pos;

                history = Phase_type.Title;
                phase = Phase_type.Reset;
            }

            if (isTouched(Button_Replay)) {

                if (IAPHandler.check_AP() > 0) {

                    IAPHandler.use_AP();

                    Happy.Stop();
                    Click_tock.Play();

                    Popup_GameOver(false);

                    pos = Camera.main.transform.position;
                    pos.y += 40f;
                    Camera.main.transform.position = pos;

                    history = Phase_type.Stage_Idle;
                    phase = Phase_type.Reset;
                }

                else {

                    Popup_Ending(false);
                    Popup_NotEnoughAP(true);

                    history = phase;
                    phase = Phase_type.NotEnoughAP;
                }
            }

            if (isTouched(Button_Facebook)) {

                trigger1 = false;

                pos = screen.transform.position;
                pos.y = Camera.main.transform.position.y;
                pos.z -= 10f;
                screen.transform.position = pos;

                history = phase;
                phase = Phase_type.Wait_Facebook;

                FacebookHandler.share();
            }
        }
    }

    /// <summary>
    /// A replay rebuilds the round through PrepareGame and keeps Todd shown. Going home hides Todd,
    /// shows the title and refills the clock so the top bar reads full behind the title.
    /// </summary>
    void Phase_Reset() {

        pos = Camera.main.transform.position;
        pos.y = 6f;
        Camera.main.transform.position = pos;

        if (history == Phase_type.Stage_Idle) {

            PrepareGame();
        }

        else {

            Popup_Game(false);
            Popup_Title(true);
            time_left = time_limit;
        }

        phase = history;
    }

    void Phase_Settings() {

        if (_Input_touch_ended) {

            if (isTouched(checkbox_Music)) {

                // Volumes are stored as 0 or 1; 1 - v flips them, and the same value cast to int
                // picks checkbox sprite 0 or 1. Each change is saved at once.
                IAPHandler.volume_Music = 1f - IAPHandler.volume_Music;

                BGM.volume = IAPHandler.volume_Music;
                Failed.volume = IAPHandler.volume_Music;
                Happy.volume = IAPHandler.volume_Music;

                IAPHandler.SaveData();

                checkbox_Music.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.checkbox[(int)IAPHandler.volume_Music];

                Click_tock.Play();
            }

            if (isTouched(checkbox_Sound)) {

                IAPHandler.volume_Sound = 1f - IAPHandler.volume_Sound;

                GameStart.volume = IAPHandler.volume_Sound;
                Click_tock.volume = IAPHandler.volume_Sound;
                Obstacles.volume = IAPHandler.volume_Sound;
                Poop.volume = IAPHandler.volume_Sound;

                IAPHandler.SaveData();

                checkbox_Sound.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.checkbox[(int)IAPHandler.volume_Sound];

                Click_tock.Play();
            }

            if (isTouched(settings_RestorePurchase)) {

                Click_tock.Play();

                trigger1 = false;

                // The settings popup already sits at the camera's height, so only z changes to
                // bring the dim screen in front of it.
                pos = screen.transform.position;
                pos.z -= 10f;
                screen.transform.position = pos;

                history = phase;
                phase = Phase_type.Wait_RestorePurchase;

                IAPHandler.RestorePurchase();
            }

            // A release outside the panel closes it; taps on the checkboxes and the restore row
            // fall inside and leave it open.
            if ( (! isTouched(Dialog)) || _Input_back) {

                Popup_Settings(false);

                phase = Phase_type.Title;
            }
        }
    }

    void Phase_NotEnoughAP() {

        if (_Input_touch_ended) {

            if (isTouched(Button_Purchase)) {

                trigger1 = false;

                pos = screen.transform.position;
                pos.y = Camera.main.transform.position.y;
                pos.z -= 10f;
                screen.transform.position = pos;

                // history still names the phase that opened this dialog. It is parked in history_2
                // because history must now point back to NotEnoughAP for Phase_Message.
                history_2 = history;
                history = phase;
                phase = Phase_type.Wait_Purchase;

                IAPHandler.Purchase();
            }

            if (isTouched(Button_WatchAd)) {

                trigger1 = false;

                pos = screen.transform.position;
                pos.y = Camera.main.transform.position.y;
                pos.z -= 10f;
                screen.transform.position = pos;

                history_2 = history;
                history = phase;
                phase = Phase_type.Wait_WatchAd;

                AdsHandler.Reward_LoadAd();
            }

            // Closing reopens the game-over or ending popup this dialog covered, then returns to
            // the phase that opened it.
            if ( (! isTouched(Dialog)) || _Input_back) {

                Popup_NotEnoughAP(false);

                if (history == Phase_type.GameOver) { Popup_GameOver(true); }
                if (history == Phase_type.Ending) { Popup_Ending(true); }

                phase = history;
            }
        }
    }

    void Phase_Wait() {

        if (trigger1) { // 무언가 완료되면 trigger1 == true;

            trigger1 = false;

            // Restarting timer1 gives Phase_Message its full 2 s of display.
            timer1 = 0f;

            phase = Phase_type.Message;
        }
    }

    void Phase_Wait_Rate() {

        if (trigger1) { // 무언가 완료되면 trigger1 == true;

            trigger1 = false;

            // Puts the dim screen back behind the popup before returning to the game-over or
            // ending phase.
            pos = screen.transform.position;
            pos.z += 10f;
            screen.transform.position = pos;

            phase = history;
        }
    }

    void Phase_Message() {

        timer1 += Time.deltaTime;

        if (timer1 > 2f) {

            // Undoes the 10-unit pull made when the wait began.
            pos = screen.transform.position;
            pos.z += 10f;
            screen.transform.position = pos;

            // When a purchase or ad has left AP available, the out-of-AP dialog closes itself and
            // play returns to the phase that opened it, reopening a game-over or ending popup on
            // the way.
            if (history == Phase_type.NotEnoughAP && IAPHandler.check_AP() > 0) {

                Popup_NotEnoughAP(false);

                if (history_2 == Phase_type.GameOver) { Popup_GameOver(true); }
                else if (history_2 == Phase_type.Ending) { Popup_Ending(true); }

                phase = history_2;

                message = string.Empty;

                return;
            }

            message = string.Empty;
            phase = history;

            // Back on the out-of-AP dialog, history again names the phase that opened it.
            if (phase == Phase_type.NotEnoughAP) { history = history_2; }
        }
    }

    /// <summary>
    /// Axis-aligned hit test of the current touch against a sprite centred on the object's
    /// position. Simple sprites use the texture size at 100 pixels per unit, so a 300 × 120 texture
    /// gives half-extents of 1.5 × 0.6 units; sliced sprites use SpriteRenderer.size. Scale and z
    /// are ignored, so an object moved out of view still registers, and other draw modes return
    /// false.
    /// </summary>
    bool isTouched(GameObject GO) {

        if (GO.GetComponent<SpriteRenderer>().drawMode == SpriteDrawMode.Simple) {

            if (Mathf.Abs(_Input_touch_pos.x - GO.transform.position.x) < GO.GetComponent<SpriteRenderer>().sprite.texture.width /2f /100f) {

                if (Mathf.Abs(_Input_touch_pos.y - GO.transform.position.y) < GO.GetComponent<SpriteRenderer>().sprite.texture.height /2f /100f) {

                    return true;
                }
            }

            return false;
        }

        if (GO.GetComponent<SpriteRenderer>().drawMode == SpriteDrawMode.Sliced) {

            if (Mathf.Abs(_Input_touch_pos.x - GO.transform.position.x) < GO.GetComponent<SpriteRenderer>().size.x / 2f) {

                if (Mathf.Abs(_Input_touch_pos.y - GO.transform.position.y) < GO.GetComponent<SpriteRenderer>().size.y / 2f) {

                    return true;
                }
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Starts a round at area 0, stage 0: full clock, score 0, music on, Todd back on the start
    /// line, an extra tiled background covering y -5 to 5 under the first stage, then the first
    /// grid.
    /// </summary>
    void PrepareGame() {

        PlayCount++;

        area = 0;
        stage = 0;

        time_left = time_limit;

        Todd_idle_direction = 0f;

        score = 0;

        BGM.Play();

        pos = Todd.transform.position;
        pos.x = 0f;
        // y -1 puts Todd one row below row 0, so the climb's row index starts at -1 and the first
        // cell check is row 0.
        pos.y = -1f;
        Todd.transform.position = pos;
        Todd.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Idle[0];

        // Backgroung

        GameObject BackG = new GameObject();
        BackG.AddComponent<SpriteRenderer>();
        BackG.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.BG[0];
        BackG.GetComponent<SpriteRenderer>().drawMode = SpriteDrawMode.Tiled;
        pos.x = 0f;
        pos.y = 0f;
        pos.z = 10f;
        BackG.transform.position = pos;
        pos.x = 15f;
        pos.y = 10f;
        pos.z = 1f;
        BackG.GetComponent<SpriteRenderer>().size = pos;
        BackG.AddComponent<Object_Destroyer>();

        SetupStage(0, 0);
    }

    /// <summary>
    /// Builds the grid for one stage: clears the three maps, lays lanes, places rungs, picks an
    /// open exit lane, blocks the others, traces the route to the exit, scatters obstacles off that
    /// route, then spawns a sprite for each cell. The tables are read at 10 * _area + _stage.
    /// </summary>
    void SetupStage(int _area, int _stage) {

        // Base y of the stage; every sprite below is placed at f plus its row.
        f = 140f * _area + 14f * _stage;

        GameObject BackG = new GameObject();
        GameObject LeftG = new GameObject();
        GameObject RightG = new GameObject();

        BackG.AddComponent<SpriteRenderer>();
        BackG.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.BG[_area];
        BackG.GetComponent<SpriteRenderer>().drawMode = SpriteDrawMode.Tiled;
        pos.x = 0f;
        pos.y = f + 6f;
        // z drops by 0.1 per area, from 10 for area 0 to 9.1 for area 9.
        pos.z = 10f - 0.1f * _area;
        BackG.transform.position = pos;
        pos.x = 15f;
        pos.y = 14f;
        pos.z = 1f;
        BackG.GetComponent<SpriteRenderer>().size = pos;
        BackG.AddComponent<Object_Destroyer>();

        LeftG.AddComponent<SpriteRenderer>();
        // Ceil minus floor of _stage / 2 is 1 for odd stages and 0 for even ones, so the side art
        // alternates. Example: stage 3 gives 2 - 1 = 1.
        LeftG.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Background_L[_area, Mathf.CeilToInt(_stage / 2f) - Mathf.FloorToInt(_stage / 2f)];
        pos.x = -4.85f;
        pos.y = f + 5.6f;
        pos.z = 9f;
        LeftG.transform.position = pos;
        LeftG.AddComponent<Object_Destroyer>();

        RightG.AddComponent<SpriteRenderer>();
        RightG.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Background_R[_area, Mathf.CeilToInt(_stage / 2f) - Mathf.FloorToInt(_stage / 2f)];
        pos.x = 4.85f;
        pos.y = f + 5.6f;
        pos.z = 9f;
        RightG.transform.position = pos;
        RightG.AddComponent<Object_Destroyer>();

        // All three maps are cleared because the grid is reused for every stage.
        for (i = 0; i < 7; i++) {

            for (j = 0; j < 13; j++) {

                map_info[i, j] = 0;
                map_info_2[i, j] = 0;
                map_info_obstacles[i, j] = 0;
            }
        }

        // Lane spacing in grid columns. Example: 3 lanes give m = 3, with lanes at columns 0, 3
        // and 6 (x -3, 0, 3).
        m = 6 / (columns[_area * 10 + _stage] - 1);

        // Lanes fill rows 0 to 11; row 12 is left free for the blockers.
        for (i = 0; i < columns[_area * 10 + _stage]; i++) {

            for (j = 0; j < 12; j++) {

                map_info[i * m, j] = 2;
            }
        }

        for (i = 0; i < rows[_area * 10 + _stage]; i++) {


            while (true) {

                // Random.Range with int bounds excludes the maximum, so j is a left lane from 0 to
                // count - 2 and k a row from 1 to 10. Both ends must still be plain lane cells, so
                // no two rungs share an end.
                j = Random.Range(0, columns[_area * 10 + _stage] - 1) * m;
                k = Random.Range(1, 11);

                if (map_info[j, k] == 2 && map_info[j+m, k] == 2) {

                    map_info[j, k] = 3;
                    map_info[j+m, k] = 4;

                    // Cells between the two ends become rung interior: five cells when m is 6, one
                    // when m is 2.
                    for (l = j + 1; l < j + m; l++) {

                        map_info[l, k] = 1;
                    }

                    break;
                }
            }
        }

        // Exit lane: never blocked and the start of the route traced below.
        l = Random.Range(0, columns[_area * 10 + _stage]) * m;

        for (i = 0; i < obstacles_b[_area * 10 + _stage]; i++) {


            while (true) {

                j = Random.Range(0, columns[_area * 10 + _stage]) * m;

                // The exit lane is skipped, so at least one top-row cell always stays open.
                if (j != l && map_info_obstacles[j, 12] == 0) {

                    map_info_obstacles[j, 12] = 2;

                    break;
                }
            }
        }

        // Walks down from the exit lane at row 11 to row 1, reversing the climb rule. A left end
        // (3) means the route came across from the right lane and a right end (4) from the left,
        // so l shifts by m and the rung's cells are marked. map_info_2 ends up marking the route
        // that leads up to the exit.
        for (i = 11; i > 0; i--) {

            if (map_info[l, i] == 2) {

                map_info_2[l, i] = 1;
            }

            else if (map_info[l, i] == 3) {

                for (j = l; j <= l + m; j++) {

                    map_info_2[j, i] = 1;
                }

                l += m;
            }

            else if (map_info[l, i] == 4) {

                for (j = l; j >= l - m; j--) {

                    map_info_2[j, i] = 1;
                }

                l -= m;
            }
        }

        for (i = 0; i < obstacles_a[_area * 10 + _stage]; i++) {

            while (true) {

                // A random cell in rows 1 to 10 that is off the exit route, is a lane or rung
                // interior (not a rung end) and is still empty; retries until one fits.
                j = Random.Range(0, 7);
                k = Random.Range(1, 11);

                if (map_info_2[j, k] != 1) {

                    if (map_info[j, k] == 1 || map_info[j, k] == 2) {

                        if (map_info_obstacles[j, k] == 0) {

                            map_info_obstacles[j, k] = 1;

                            break;
                        }
                    }
                }
            }
        }

        // Tile_Hor

        for (i = 0; i < 7; i++) {

            for (j = 0; j < 13; j++) {

                // Horizontal tiles at z 7.5 draw in front of vertical tiles at 8 and obstacles at
                // 6 in front of both; each row adds 0.05, so higher rows sit farther from the
                // camera at z -30.
                if (map_info[i, j] == 1)    {

                    GameObject Tile = new GameObject();
                    Tile.AddComponent<SpriteRenderer>();
                    Tile.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Tile_Hor;
                    pos.x = i - 3;
                    pos.y = 140f * _area + 14f * _stage + j;
                    pos.z = 7.5f + 0.05f * j;
                    Tile.transform.position = pos;
                    Tile.AddComponent<Object_Destroyer>();
                }

                // Values 2, 3 and 4 all draw as a vertical tile, so rung ends keep the lane drawn
                // under the rung's horizontal tiles.
                if (map_info[i, j] > 1)    {

                    GameObject Tile = new GameObject();
                    Tile.AddComponent<SpriteRenderer>();
                    Tile.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Tile_Ver;
                    pos.x = i - 3;
                    pos.y = 140f * _area + 14f * _stage + j;
                    pos.z = 8f + 0.05f * j;
                    Tile.transform.position = pos;
                    Tile.AddComponent<Object_Destroyer>();
                }

                if (map_info_obstacles[i, j] == 1)  {

                    GameObject Obstacles = new GameObject();
                    Obstacles.AddComponent<SpriteRenderer>();
                    Obstacles.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Obstacles_a[_area];
                    pos.x = i - 3;
                    pos.y = 140f * _area + 14f * _stage + j;
                    pos.z = 6f;
                    Obstacles.transform.position = pos;
                    Obstacles.AddComponent<Object_Destroyer>();
                }

                // Top-row blockers use the area's second obstacle sprite; grid obstacles above use
                // the first.
                if (map_info_obstacles[i, j] == 2)  {

                    GameObject Obstacles = new GameObject();
                    Obstacles.AddComponent<SpriteRenderer>();
                    Obstacles.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Obstacles_b[_area];
                    pos.x = i - 3;
                    pos.y = 140f * _area + 14f * _stage + j;
                    pos.z = 6f;
                    Obstacles.transform.position = pos;
                    Obstacles.AddComponent<Object_Destroyer>();
                }
            }
        }
    }

    /// <summary>
    /// Steps through Todd_Idle slots 0 to 3 every 0.1 s. loader stores frame 1 in slot 3 as well,
    /// so the cycle reads 0, 1, 2, 1. Subtracting 0.1 instead of zeroing keeps the rate steady on
    /// slow frames.
    /// </summary>
    void Todd_animation() {

        Todd_animation_timer += Time.deltaTime;

        if (Todd_animation_timer > 0.1f) {

            Todd_animation_timer -= 0.1f;

            Todd_animation_number ++;
            if (Todd_animation_number > 3) { Todd_animation_number -= 4; }

            Todd.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Idle[Todd_animation_number];
        }
    }

    /// <summary>
    /// Drains real time from the clock. Below zero it stops the music, shows the poop sprite and
    /// switches to Stage_Poop, which does not call this method, so the switch happens once.
    /// </summary>
    void Time_check() {

        time_left -= Time.deltaTime;

        if (time_left < 0f) {

            BGM.Stop();
            Poop.Play();

            Todd.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Poop;

            timer1 = 0f;

            phase = Phase_type.Stage_Poop;
        }
    }

    /// <summary>
    /// Shows or hides the title group by moving each object 20 units along z, nearer the camera to
    /// show and back to hide. The shift is relative to the current z, so show and hide calls must
    /// alternate.
    /// </summary>
    void Popup_Title(bool show) {

        if (show) {

            f = -20f;
        }

        else {

            f = 20f;
        }

        pos = Title.transform.position;
        pos.z += f;
        Title.transform.position = pos;

        pos = TouchStart.transform.position;
        pos.z += f;
        TouchStart.transform.position = pos;

        pos = Button_Settings.transform.position;
        pos.z += f;
        Button_Settings.transform.position = pos;

        pos = Button_MoreGames.transform.position;
        pos.z += f;
        Button_MoreGames.transform.position = pos;
    }

    /// <summary>
    /// Brings the dim screen, the 8 × 10 panel and the music, sound and restore rows to the
    /// camera's height and 20 units nearer; the rows sit 1.6 above, 0.4 below and 3 below the
    /// camera centre.
    /// </summary>
    void Popup_Settings(bool show) {

        if (show) {

            f = -20f;
        }

        else {

            f = 20f;
        }

        UI_screen = show;

        pos = screen.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        screen.transform.position = pos;

        pos = Dialog.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        Dialog.transform.position = pos;

        pos.x = 8f;
        pos.y = 10f;
        pos.z = 1f;
        Dialog.GetComponent<SpriteRenderer>().size = pos;

        // Font sizes are small because the text canvas is scaled by 0.1.
        Dialog_title.GetComponent<Text>().fontSize = 12;
        pos.x = 0f;
        pos.y = 4f;
        pos.z = -1f;
        Dialog_title.transform.localPosition = pos;
        if (show) { Dialog_title.GetComponent<Text>().text = "SETTINGS"; }
        else { Dialog_title.GetComponent<Text>().text = string.Empty; }

        pos = settings_Music.transform.position;
        pos.y = Camera.main.transform.position.y + 1.6f;
        pos.z += f;
        settings_Music.transform.position = pos;

        pos = settings_Sound.transform.position;
        pos.y = Camera.main.transform.position.y - 0.4f;
        pos.z += f;
        settings_Sound.transform.position = pos;

        pos = checkbox_Music.transform.position;
        pos.y = Camera.main.transform.position.y + 1.6f;
        pos.z += f;
        checkbox_Music.transform.position = pos;

        pos = checkbox_Sound.transform.position;
        pos.y = Camera.main.transform.position.y - 0.4f;
        pos.z += f;
        checkbox_Sound.transform.position = pos;

        pos = settings_RestorePurchase.transform.position;
        pos.y = Camera.main.transform.position.y - 3f;
        pos.z += f;
        settings_RestorePurchase.transform.position = pos;
    }

    /// <summary>
    /// Shows or hides the in-stage Todd with the same relative 20-unit z shift as the other popups.
    /// </summary>
    void Popup_Game(bool show) {

        if (show) {

            f = -20f;
        }

        else {

            f = 20f;
        }

        pos = Todd.transform.position;
        pos.z += f;
        Todd.transform.position = pos;
    }

    /// <summary>
    /// Saves the high score on both show and hide, then lays out the shared panel at 8 × 8 with
    /// title, score text, crying portrait, and the home, replay and share buttons 2.5 below the
    /// camera centre.
    /// </summary>
    void Popup_GameOver(bool show) {

        IAPHandler.highscore = Mathf.Max(IAPHandler.highscore, score);
        IAPHandler.SaveData();

        if (show) {

            f = -20f;
        }

        else {

            f = 20f;
        }

        UI_screen = show;

        pos = screen.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        screen.transform.position = pos;

        pos = Dialog.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        Dialog.transform.position = pos;

        pos.x = 8f;
        pos.y = 8f;
        pos.z = 1f;
        Dialog.GetComponent<SpriteRenderer>().size = pos;

        pos.x = 0f;
        pos.y = 2.5f;
        pos.z = -1f;
        Dialog_title.transform.localPosition = pos;
        if (show) {

            // Korean text gets font size 6; other languages get 7 with line spacing 1.5, replacing
            // the 0.6 set in FirstSetup.
            if (Application.systemLanguage == SystemLanguage.Korean) {

                Dialog_title.GetComponent<Text>().fontSize = 6;
                Dialog_title.GetComponent<Text>().text = "저런!\n너무 늦었어요...";
            }

            else {

                Dialog_title.GetComponent<Text>().fontSize = 7;
                Dialog_title.GetComponent<Text>().lineSpacing = 1.5f;
                Dialog_title.GetComponent<Text>().text = "SHAME!\nYOU POOPED\nON YOUR PANTS...";
            }
        }
        else { Dialog_title.GetComponent<Text>().text = string.Empty; }

        Dialog_content.GetComponent<Text>().fontSize = 6;
        pos.x = 1.5f;
        pos.y = 0f;
        pos.z = -1f;
        Dialog_content.transform.localPosition = pos;
        if (show) {

            Dialog_content.GetComponent<Text>().lineSpacing = 1.5f;
            // The score is read from the static score at the moment the popup opens.
            Dialog_content.GetComponent<Text>().text = "YOUR SCORE :\n" + score + "m"; }
        else { Dialog_content.GetComponent<Text>().text = string.Empty; }

        pos = Todd_Dialog.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        Todd_Dialog.transform.position = pos;
        Todd_Dialog.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Crying[0];

        pos = Button_Home.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Home.transform.position = pos;

        pos = Button_Replay.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Replay.transform.position = pos;

        pos = Button_Facebook.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Facebook.transform.position = pos;
    }

    /// <summary>
    /// Same layout as Popup_GameOver for a finished run, with the title 0.2 higher, the ending text
    /// and the happy portrait.
    /// </summary>
    void Popup_Ending(bool show) {

        IAPHandler.highscore = Mathf.Max(IAPHandler.highscore, score);
        IAPHandler.SaveData();

        if (show) {

            f = -20f;
        }

        else {

            f = 20f;
        }

        UI_screen = show;

        pos = screen.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        screen.transform.position = pos;

        pos = Dialog.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        Dialog.transform.position = pos;

        pos.x = 8f;
        pos.y = 8f;
        pos.z = 1f;
        Dialog.GetComponent<SpriteRenderer>().size = pos;

        pos.x = 0f;
        pos.y = 2.7f;
        pos.z = -1f;
        Dialog_title.transform.localPosition = pos;
        if (show) {

            if (Application.systemLanguage == SystemLanguage.Korean) {

                Dialog_title.GetComponent<Text>().fontSize = 6;
                Dialog_title.GetComponent<Text>().text = "축하합니다!\n무사히 화장실에 도착했어요!";
            }

            else {

                Dialog_title.GetComponent<Text>().fontSize = 7;
                Dialog_title.GetComponent<Text>().lineSpacing = 1.5f;
                Dialog_title.GetComponent<Text>().text = "CONGRATULATIONS!\nAND REALLY THANKS\nFOR HELP TODD!!!";
            }
        }
        else { Dialog_title.GetComponent<Text>().text = string.Empty; }

        Dialog_content.GetComponent<Text>().fontSize = 6;
        pos.x = 1.5f;
        pos.y = 0f;
        pos.z = -1f;
        Dialog_content.transform.localPosition = pos;
        if (show) {

            Dialog_content.GetComponent<Text>().lineSpacing = 1.5f;
            Dialog_content.GetComponent<Text>().text = "YOUR SCORE :\n" + score + "m"; }
        else { Dialog_content.GetComponent<Text>().text = string.Empty; }

        pos = Todd_Dialog.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        Todd_Dialog.transform.position = pos;
        Todd_Dialog.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Happy[0];

        pos = Button_Home.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Home.transform.position = pos;

        pos = Button_Replay.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Replay.transform.position = pos;

        pos = Button_Facebook.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Facebook.transform.position = pos;
    }

    /// <summary>
    /// Same shared panel with the purchase and ad buttons; unlike the end-of-round popups it leaves
    /// the high score alone. The portrait sits 0.5 above the camera centre.
    /// </summary>
    void Popup_NotEnoughAP(bool show) {

        if (show) {

            f = -20f;
        }

        else {

            f = 20f;
        }

        UI_screen = show;

        pos = screen.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        screen.transform.position = pos;

        pos = Dialog.transform.position;
        pos.y = Camera.main.transform.position.y;
        pos.z += f;
        Dialog.transform.position = pos;

        pos.x = 8f;
        pos.y = 8f;
        pos.z = 1f;
        Dialog.GetComponent<SpriteRenderer>().size = pos;

        pos.x = 0f;
        pos.y = 3f;
        pos.z = -1f;
        Dialog_title.transform.localPosition = pos;
        if (show) {

            if (Application.systemLanguage == SystemLanguage.Korean) {

                Dialog_title.GetComponent<Text>().fontSize = 6;
                Dialog_title.GetComponent<Text>().text = "앗...!";
            }

            else {

                Dialog_title.GetComponent<Text>().fontSize = 8;
                Dialog_title.GetComponent<Text>().text = "OOPS...!";
            }
        }
        else { Dialog_title.GetComponent<Text>().text = string.Empty; }

        pos.x = 2f;
        pos.y = 0f;
        pos.z = -1f;
        Dialog_content.transform.localPosition = pos;
        if (show) {

            if (Application.systemLanguage == SystemLanguage.Korean) {

                Dialog_content.GetComponent<Text>().fontSize = 6;
                Dialog_content.GetComponent<Text>().text = "휴지가\n부족해요...";
            }

            else {

                Dialog_content.GetComponent<Text>().fontSize = 8;
                Dialog_content.GetComponent<Text>().text = "NOT ENOUGH\nTOILET PAPER...";
            }
        }
        else { Dialog_content.GetComponent<Text>().text = string.Empty; }

        pos = Todd_Dialog.transform.position;
        pos.y = Camera.main.transform.position.y + 0.5f;
        pos.z += f;
        Todd_Dialog.transform.position = pos;
        Todd_Dialog.GetComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_not_enough_AP;

        pos = Button_Purchase.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_Purchase.transform.position = pos;

        pos = Button_WatchAd.transform.position;
        pos.y = Camera.main.transform.position.y - 2.5f;
        pos.z += f;
        Button_WatchAd.transform.position = pos;
    }

    /// <summary>
    /// Creates the audio sources, layout rectangles, GUI styles and every persistent sprite object,
    /// then positions them and starts loader. The four sources and three buttons made here without
    /// clips or sprites are filled in by loader.
    /// </summary>
    void FirstSetup() {

        BGM = gameObject.AddComponent<AudioSource>();
        BGM.clip = ResourcesHandler.BGM;
        BGM.loop = true;
        BGM.volume = IAPHandler.volume_Music;

        GameStart = gameObject.AddComponent<AudioSource>();
        GameStart.clip = ResourcesHandler.GameStart;
        GameStart.loop = false;
        GameStart.volume = IAPHandler.volume_Sound;

        Click_tock = gameObject.AddComponent<AudioSource>();
        Click_tock.clip = ResourcesHandler.Click_tock;
        Click_tock.loop = false;
        Click_tock.volume = IAPHandler.volume_Sound;

        // The column is height * 1080 / 1920 wide and centred. Example on a 1440 × 1920 screen: a
        // 1080-wide column at x 180, with a banner 151 px tall.
        UI_banner = new Rect((Screen.width - (Screen.height * 1080f / 1920f)) / 2f, // Screen - adX / 2 = Banner width
                             0f,
                             Screen.height * 1080f / 1920f,
                             Screen.height * 151f / 1920f);

        UI_Top = new Rect(UI_banner.xMin,
                          UI_banner.height,
                          UI_banner.width,
                          ResourcesHandler.UI_Top.height * Screen.height / 1920f);

        // The AP label sits 16.5% in and 30% down the top bar, 10% of its width wide.
        UI_AP = new Rect(UI_Top.xMin + UI_Top.width * 0.165f,
                         UI_Top.yMin + UI_Top.height * 0.3f,
                         UI_Top.width * 0.1f,
                         UI_Top.height * 0.45f);

        UI_Time_bar_left = UI_Top.xMin + UI_Top.width * 322f/1080f; // Time bar's left end point.

        // The 35 px reference offset is rounded up so the bar starts on a whole pixel below the
        // top bar's edge.
        UI_Time_Bar = new Rect(UI_Time_bar_left,
                          UI_Top.yMin + Mathf.Ceil(Screen.height * 35f / 1920f),
                          (float)  ResourcesHandler.Time_Bar_green.width * Screen.height / 1920,
                          (float)  ResourcesHandler.Time_Bar_green.height * Screen.height / 1920);

        UI_ScoreBox = new Rect(UI_Top.xMin + UI_Top.width * 0.29f,
                               UI_Top.yMin + UI_Top.height / 2f,
                               UI_Top.width * 0.68f,
                               UI_Top.height / 2f);


        // The left box covers 0 to the column's left edge; the right one starts at the column's
        // right edge with the same width, since the column is centred.
        UI_LetterBox_Left = new Rect(0,
                                  0,
                              UI_Top.xMin,
                               Screen.height);
        UI_LetterBox_Right = new Rect(UI_Top.xMin + UI_Top.width,
                                   0,
                               UI_Top.xMin,
                                Screen.height);

        UI_MessageBox = new Rect(   UI_Top.xMin + UI_Top.width * 0.15f,
                                    Screen.height * 0.4f,
                                    UI_Top.width * 0.7f,
                                    Screen.height * 0.2f);
        UI_MessageBox_Shadow = new Rect(UI_MessageBox.xMin + 5,
                                        UI_MessageBox.yMin + 5,
                                        UI_MessageBox.width,
                                        UI_MessageBox.height);
        UI_MessageText = new Rect(  UI_MessageBox.xMin + Screen.height * 0.05f,
                                    UI_MessageBox.yMin + Screen.height * 0.05f,
                                    UI_MessageBox.width - Screen.height * 0.1f,
                                    UI_MessageBox.height - Screen.height * 0.1f);

        GUI_AP = new GUIStyle();
        // Integer arithmetic truncates 50 * height / 1920; at height 1280 it gives 33.
        GUI_AP.fontSize = Mathf.FloorToInt(50 * Screen.height / 1920);
        GUI_AP.alignment = TextAnchor.MiddleCenter;

        GUI_Time = new GUIStyle();
        GUI_Time.fontSize = Mathf.FloorToInt(30 * Screen.height / 1920);
        GUI_Time.alignment = TextAnchor.MiddleCenter;

        GUI_Score = new GUIStyle();
        GUI_Score.fontSize = GUI_Time.fontSize;
        GUI_Score.alignment = TextAnchor.MiddleLeft;

        GUI_HighScore = new GUIStyle();
        GUI_HighScore.fontSize = GUI_Score.fontSize;
        GUI_HighScore.alignment = TextAnchor.MiddleRight;

        // The dimming sprite is scaled 20 × 20 so it covers the view wherever it is moved.
        screen = new GameObject();
        screen.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.screen;
        pos.x = 20f;
        pos.y = 20f;
        pos.z = 1f;
        screen.transform.localScale = pos;

        Title = new GameObject();
        Title.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Title;

        TouchStart = new GameObject();
        TouchStart.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.TouchStart;

        Button_Settings = new GameObject();
        Button_Settings.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_Settings;

        Button_MoreGames = new GameObject();
        Button_MoreGames.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_MoreGames;

        Dialog = new GameObject();
        Dialog.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Dialog;
        Dialog.GetComponent<SpriteRenderer>().drawMode = SpriteDrawMode.Sliced;

        Dialog_title = new GameObject();
        Dialog_title.transform.SetParent(Dialog.transform);
        // Each text has its own world-space Canvas parented to Dialog, sized 100 × 100 at scale
        // 0.1, so it covers 10 × 10 world units and moves with the panel.
        Dialog_title.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        Dialog_title.AddComponent<Text>().font = ResourcesHandler.font_bold;
        Dialog_title.GetComponent<Text>().color = Color.black;
        Dialog_title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        pos.x = 100f;
        pos.y = 100f;
        pos.z = 1f;
        Dialog_title.GetComponent<RectTransform>().sizeDelta = pos;
        pos.x = 0.1f;
        pos.y = 0.1f;
        pos.z = 1f;
        Dialog_title.transform.localScale = pos;

        Dialog_content = new GameObject();
        Dialog_content.transform.SetParent(Dialog.transform);
        Dialog_content.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        Dialog_content.AddComponent<Text>().font = ResourcesHandler.font_bold;
        Dialog_content.GetComponent<Text>().fontSize = 8;
        Dialog_content.GetComponent<Text>().color = Color.black;
        Dialog_content.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        pos.x = 100f;
        pos.y = 100f;
        pos.z = 1f;
        Dialog_content.GetComponent<RectTransform>().sizeDelta = pos;
        pos.x = 0.1f;
        pos.y = 0.1f;
        pos.z = 1f;
        Dialog_content.transform.localScale = pos;

        // Line spacing problem
        if (Application.systemLanguage == SystemLanguage.Korean) {

            // Korean keeps line spacing 1 and other languages 0.6; the game-over and ending popups
            // raise the English title and content to 1.5.
            Dialog_title.GetComponent<Text>().lineSpacing = 1f;
            Dialog_content.GetComponent<Text>().lineSpacing = 1f;
        }
        else {

            Dialog_title.GetComponent<Text>().lineSpacing = 0.6f;
            Dialog_content.GetComponent<Text>().lineSpacing = 0.6f;
        }

        settings_Music = new GameObject();
        settings_Music.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.settings_Music;

        settings_Sound = new GameObject();
        settings_Sound.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.settings_Sound;

        settings_RestorePurchase = new GameObject();
        settings_RestorePurchase.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.settings_RestorePurchase;

        checkbox_Music = new GameObject();
        // The saved volume, 0 or 1, picks the matching checkbox sprite.
        checkbox_Music.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.checkbox[Mathf.FloorToInt(IAPHandler.volume_Music)];

        checkbox_Sound = new GameObject();
        checkbox_Sound.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.checkbox[Mathf.FloorToInt(IAPHandler.volume_Sound)];

        Todd = new GameObject();
        Todd.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Todd_Idle[0];

        Todd_Dialog = new GameObject();
        Todd_Dialog.AddComponent<SpriteRenderer>();

        Button_Purchase = new GameObject();
        Button_Purchase.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_Purchase;

        Button_WatchAd = new GameObject();
        Button_WatchAd.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_WatchAd;

        Obstacles = gameObject.AddComponent<AudioSource>();

        Poop = gameObject.AddComponent<AudioSource>();

        Failed = gameObject.AddComponent<AudioSource>();

        Happy = gameObject.AddComponent<AudioSource>();

        Button_Home = new GameObject();

        Button_Replay = new GameObject();

        Button_Facebook = new GameObject();

        // Positions are set before loader starts so every object is at its resting depth before
        // any popup shifts it.
        set_Position();

        coroutine = loader();
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Resting layout: camera at (0, 6, -30), overlay objects 19 to 30 units deep and Todd at 24.
    /// Each Popup_ method's -20 shift brings its group to between -1 and 10, keeping the dim screen
    /// (0.5) behind the panel (0) and the buttons and rows (-1) in front, and Todd at 4 in front of
    /// the stage sprites.
    /// </summary>
    void set_Position() {

        pos.x = 0f;
        pos.y = 6f;
        pos.z = -30f;
        Camera.main.transform.position = pos;

        pos.x = 0f;
        pos.y = 0f;
        pos.z = 20.5f;
        screen.transform.position = pos;

        pos.x = 0f;
        pos.y = 5.4f;
        pos.z = 30f;
        Title.transform.position = pos;

        pos.x = 0f;
        pos.y = -0.9f;
        pos.z = 29f;
        TouchStart.transform.position = pos;

        pos.x = -4.1f;
        pos.y = -2.3f;
        pos.z = 29f;
        Button_Settings.transform.position = pos;

        pos.x = 4.1f;
        pos.y = -2.3f;
        pos.z = 29f;
        Button_MoreGames.transform.position = pos;

        pos.x = 0f;
        pos.y = 0f;
        pos.z = 20f;
        Dialog.transform.position = pos;

        pos.x = -1;
        pos.y = 10f;
        pos.z = 19f;
        settings_Music.transform.position = pos;

        pos.x = 2f;
        pos.y = 10f;
        pos.z = 19f;
        checkbox_Music.transform.position = pos;

        pos.x = -1;
        pos.y = 8f;
        pos.z = 19f;
        settings_Sound.transform.position = pos;

        pos.x = 2f;
        pos.y = 8f;
        pos.z = 19f;
        checkbox_Sound.transform.position = pos;

        pos.x = 0f;
        pos.y = 4f;
        pos.z = 19f;
        settings_RestorePurchase.transform.position = pos;

        pos.x = -2f;
        pos.y = 8f;
        pos.z = 19f;
        Todd_Dialog.transform.position = pos;

        pos.x = -2f;
        pos.y = 4f;
        pos.z = 19f;
        Button_Purchase.transform.position = pos;

        pos.x = 2f;
        pos.y = 4f;
        pos.z = 19f;
        Button_WatchAd.transform.position = pos;

        pos.x = 0f;
        pos.y = -1f;
        pos.z = 24f;
        Todd.transform.position = pos;

        pos.x = -2.5f;
        pos.y = 0f;
        pos.z = 19f;
        Button_Home.transform.position = pos;

        pos.x = 0f;
        pos.y = 0f;
        pos.z = 19f;
        Button_Replay.transform.position = pos;

        pos.x = 2.5f;
        pos.y = 0f;
        pos.z = 19f;
        Button_Facebook.transform.position = pos;
    }

    /// <summary>
    /// Loads assets one at a time, each yield waiting for its ResourceRequest to finish, storing
    /// them in ResourcesHandler and wiring clips and button sprites as they arrive. The first batch
    /// holds what the switch to play and stage 0 need and then raises loading_progress; failure and
    /// ending media and areas 1 to 9 keep loading during play.
    /// </summary>
    IEnumerator loader() {

        ResourceRequest _request;

        // Title
        _request = Resources.LoadAsync<AudioClip>("SFX/Obstacles");    // request
        yield return _request;
        ResourcesHandler.Obstacles = _request.asset as AudioClip;
        Obstacles.clip = ResourcesHandler.Obstacles;
        Obstacles.loop = false;
        Obstacles.volume = IAPHandler.volume_Sound;

        for (int n = 0; n < 3; n++) {

            _request = Resources.LoadAsync<Sprite>("Images/Character/Todd_Idle_" + n); // request
            yield return _request;
            ResourcesHandler.Todd_Idle[n] = _request.asset as Sprite;
            // Slot 3 reuses frame 1 so Todd_animation's four-step cycle plays 0, 1, 2, 1.
            if (n == 1) { ResourcesHandler.Todd_Idle[3] = _request.asset as Sprite; }
        }

        _request = Resources.LoadAsync<Sprite>("Images/Game/BG_0"); // request
        yield return _request;
        ResourcesHandler.BG[0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Background_L_0_0"); // request
        yield return _request;
        ResourcesHandler.Background_L[0, 0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Background_L_0_1"); // request
        yield return _request;
        ResourcesHandler.Background_L[0, 1] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Background_R_0_0"); // request
        yield return _request;
        ResourcesHandler.Background_R[0, 0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Background_R_0_1"); // request
        yield return _request;
        ResourcesHandler.Background_R[0, 1] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Obstacles_a_0"); // request
        yield return _request;
        ResourcesHandler.Obstacles_a[0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/OBstacles_b_0"); // request
        yield return _request;
        ResourcesHandler.Obstacles_b[0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Tile_Hor"); // request
        yield return _request;
        ResourcesHandler.Tile_Hor = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Game/Tile_Ver"); // request
        yield return _request;
        ResourcesHandler.Tile_Ver = _request.asset as Sprite;

        // Unlocks Phase_Title_Start; everything after this loads while the game runs.
        loading_progress++;

        // Game

        _request = Resources.LoadAsync<AudioClip>("SFX/Poop");    // request
        yield return _request;
        ResourcesHandler.Poop = _request.asset as AudioClip;
        Poop.clip = ResourcesHandler.Poop;
        Poop.loop = false;
        Poop.volume = IAPHandler.volume_Sound;

        _request = Resources.LoadAsync<AudioClip>("BGM/Failed");    // request
        yield return _request;
        ResourcesHandler.Failed = _request.asset as AudioClip;
        Failed.clip = ResourcesHandler.Failed;
        Failed.loop = false;
        Failed.volume = IAPHandler.volume_Music;

        _request = Resources.LoadAsync<Sprite>("Images/Character/Todd_Poop"); // request
        yield return _request;
        ResourcesHandler.Todd_Poop = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Character/Todd_Crying_" + 0); // request
        yield return _request;
        ResourcesHandler.Todd_Crying[0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Character/Todd_Crying_" + 1); // request
        yield return _request;
        ResourcesHandler.Todd_Crying[1] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/UI/Button_Home"); // request
        yield return _request;
        ResourcesHandler.Button_Home = _request.asset as Sprite;
        // The home, replay and share buttons get their SpriteRenderer only here, once each sprite
        // is loaded.
        Button_Home.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_Home;

        _request = Resources.LoadAsync<Sprite>("Images/UI/Button_Replay"); // request
        yield return _request;
        ResourcesHandler.Button_Replay = _request.asset as Sprite;
        Button_Replay.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_Replay;

        _request = Resources.LoadAsync<Sprite>("Images/UI/Button_Facebook"); // request
        yield return _request;
        ResourcesHandler.Button_Facebook = _request.asset as Sprite;
        Button_Facebook.AddComponent<SpriteRenderer>().sprite = ResourcesHandler.Button_Facebook;

        // Areas 1 to 9 load in order, each with its background, side art and both obstacle
        // sprites.
        for (int n = 1; n < 10; n++) {

            // Game

            _request = Resources.LoadAsync<Sprite>("Images/Game/BG_" + n); // request
            yield return _request;
            ResourcesHandler.BG[n] = _request.asset as Sprite;

            _request = Resources.LoadAsync<Sprite>("Images/Game/Background_L_" + n + "_0"); // request
            yield return _request;
            ResourcesHandler.Background_L[n, 0] = _request.asset as Sprite;

            _request = Resources.LoadAsync<Sprite>("Images/Game/Background_L_" + n + "_1"); // request
            yield return _request;
            ResourcesHandler.Background_L[n, 1] = _request.asset as Sprite;

            _request = Resources.LoadAsync<Sprite>("Images/Game/Background_R_" + n + "_0"); // request
            yield return _request;
            ResourcesHandler.Background_R[n, 0] = _request.asset as Sprite;

            _request = Resources.LoadAsync<Sprite>("Images/Game/Background_R_" + n + "_1"); // request
            yield return _request;
            ResourcesHandler.Background_R[n, 1] = _request.asset as Sprite;

            _request = Resources.LoadAsync<Sprite>("Images/Game/Obstacles_a_" + n); // request
            yield return _request;
            ResourcesHandler.Obstacles_a[n] = _request.asset as Sprite;

            _request = Resources.LoadAsync<Sprite>("Images/Game/OBstacles_b_" + n); // request
            yield return _request;
            ResourcesHandler.Obstacles_b[n] = _request.asset as Sprite;
        }

        _request = Resources.LoadAsync<AudioClip>("BGM/Happy");    // request
        yield return _request;
        ResourcesHandler.Happy = _request.asset as AudioClip;
        // Happy is a one-shot track played when the last area is cleared, at the music volume.
        Happy.clip = ResourcesHandler.Happy;
        Happy.loop = false;
        Happy.volume = IAPHandler.volume_Music;

        _request = Resources.LoadAsync<Sprite>("Images/Character/Todd_Happy_" + 0); // request
        yield return _request;
        ResourcesHandler.Todd_Happy[0] = _request.asset as Sprite;

        _request = Resources.LoadAsync<Sprite>("Images/Character/Todd_Happy_" + 1); // request
        yield return _request;
        ResourcesHandler.Todd_Happy[1] = _request.asset as Sprite;
    }
}
