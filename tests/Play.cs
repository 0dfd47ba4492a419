// Plays the game as the start does: a fresh scene with its own PlayerPrefs file, typed commands,
// and what the player sees (the printed screen and what the stand-ins printed) read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {

    public static global::Main game;
    public static string Screen;
    public static StringWriter Out;
    public static string Prefs;

    // A new start of the game; `again` keeps the PlayerPrefs file of the last one.
    public static void Start(bool again = false, string lang = "en_US.UTF-8") {

        if (!again && Prefs != null) { File.Delete(Prefs); }
        if (!again) { Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"); }
        Environment.SetEnvironmentVariable("PLAYERPREFS", Prefs);
        Environment.SetEnvironmentVariable("LANG", lang);
        global::Main.PlayCount = 0;
        global::Main.score = 0;
        global::Main.trigger1 = false;
        AdsHandler.loaded = AdsHandler.requested = AdsHandler.rewarded = false;
        foreach (FieldInfo handler in typeof(RewardBasedVideoAd).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {

            if (typeof(Delegate).IsAssignableFrom(handler.FieldType)) { handler.SetValue(RewardBasedVideoAd.Instance, null); }
        }
        AccessToken.CurrentAccessToken = null;
        Store.answersPaid = false;

        Out = new StringWriter();
        Console.SetOut(Out);
        game = Program.Scene();
        Do("wait 1");
    }

    public static string Do(string command) {

        return Screen = Program.Run(command);
    }

    public static object Get(string field) {

        return typeof(global::Main).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
    }

    public static Phase_type Phase { get { return (Phase_type)Get("phase"); } }

    public static float Y(string field) { return ((GameObject)Get(field)).transform.position.y; }

    public static IEnumerable<GameObject> Objects() {

        return (List<GameObject>)typeof(Engine).GetField("objects", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    public static void StartGame() {

        Do("tap 540 600");
        Do("wait 3");
    }

    // Idle until the time runs out, Todd poops and the game-over dialog shows.
    public static void TimeOut() {

        Do("wait 13");
    }

    public static void UseAllPaper() {

        while (IAPHandler.check_AP() > 0) { IAPHandler.use_AP(); }
    }

    public static int Lane(float x) {

        return 240 + 100 * (int)x;
    }

    // Taps a lane and lets Todd climb until he stands still again, or the game ends.
    public static void Climb(int lane) {

        Do("tap " + Lane(lane) + " 300");
        while (Phase >= Phase_type.Stage_Move_Up && Phase <= Phase_type.Stage_Next) { Engine.Frame(); }
        Screen = Engine.Show();
    }

    // The lane the stage's free route starts on: SetupStage leaves it in l.
    public static void ClimbStage() {

        Climb((int)Get("l"));
    }

    // Where a climb from this lane leaves the stage, turned by the rungs on the way, and whether
    // it meets an obstacle.
    public static (int exit, bool blocked) Walk(int lane) {

        int[,] map = (int[,])Get("map_info");
        int[,] obstacles = (int[,])Get("map_info_obstacles");
        bool blocked = false;

        for (int row = 0; row <= 12; row++) {

            blocked |= obstacles[lane, row] > 0;
            int step = map[lane, row] == 3 ? 1 : map[lane, row] == 4 ? -1 : 0;
            if (step != 0) {

                do { lane += step; blocked |= obstacles[lane, row] > 0; } while (map[lane, row] != (step > 0 ? 4 : 3));
            }
        }
        return (lane, blocked);
    }
}
