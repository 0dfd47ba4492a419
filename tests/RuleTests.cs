// The rules the jobs rest on: the paper count, the stages, the climb, the rate prompt, the ad and
// the iOS restore.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Checks the rules under the jobs by reaching into the game's statics, private fields and methods,
/// alongside taps and waits. Each test starts from a fresh Play.Start. The tests cover the paper
/// count, stage building, the climb and the time an obstacle costs. They also cover the rate
/// prompt's saved answer, an ad closed without its reward, and restore on iOS.
/// </summary>
public class RuleTests {

    [Fact]
    public void A_used_paper_returns_10_minutes_later() {

        Play.Start();
        IAPHandler.use_AP();
        Assert.Equal(2, IAPHandler.check_AP());

        // Moving all three stored check times back by the recover time makes the used paper look
        // old enough to return, so the count is 3 again.
        IAPHandler.AP_check_part1b -= IAPHandler.AP_recover_time;
        IAPHandler.AP_check_part2b -= IAPHandler.AP_recover_time;
        IAPHandler.AP_check_part3b -= IAPHandler.AP_recover_time;
        Assert.Equal(3, IAPHandler.check_AP());
    }

    [Fact]
    public void A_tampered_paper_record_reads_as_none() {

        Play.Start();
        // An extra 1 at the front of the stored A224 value spoils the record, so the count reads
        // -1 and the start tap opens the no-paper dialog.
        File.WriteAllText(Play.Prefs, File.ReadAllText(Play.Prefs).Replace("\"A224\":\"", "\"A224\":\"1"));
        Play.Start(again: true);

        Assert.Equal(-1, IAPHandler.check_AP());
        Play.Do("tap 540 600");
        Assert.Equal(Phase_type.NotEnoughAP, Play.Phase);
    }

    [Fact]
    public void An_owned_purchase_found_at_start_gives_unlimited_play() {

        // The owned product is in place before Start, and the game that follows uses no paper.
        Store.owned.Add(IAPHandler.kProductIDNonConsumable);
        try {

            Play.Start();
            Assert.Contains("x ∞", Play.Screen);
            Play.StartGame();
            Assert.Contains("x ∞", Play.Screen);
        }
        finally {

            Store.owned.Clear();
        }
    }

    [Fact]
    public void Every_stage_has_a_free_exit_and_a_route_from_the_bottom_that_no_obstacle_blocks() {

        Play.Start();
        MethodInfo setup = typeof(global::Main).GetMethod("SetupStage", BindingFlags.Instance | BindingFlags.NonPublic);

        for (int n = 0; n < 100; n++) {

            // Builds all 100 stages from their two numbers (n 37 gives 3 and 7), then walks the
            // route from lane l.
            setup.Invoke(Play.game, new object[] { n / 10, n % 10 });
            (int exit, bool blocked) = Play.Walk((int)Play.Get("l"));
            Assert.False(blocked, "stage " + n);
            // The lane the route leaves by must have no obstacle in the top row, row 12.
            Assert.Equal(0, ((int[,])Play.Get("map_info_obstacles"))[exit, 12]);
        }
    }

    [Fact]
    public void Rungs_turn_the_climber_to_the_route_s_exit() {

        Play.Start();
        Play.StartGame();
        int lane = (int)Play.Get("l");
        Play.Climb(lane);

        // Lane n stands at x n - 3, so a route leaving by lane 4 ends with the climber at x 1.
        Assert.Equal(Play.Walk(lane).exit - 3, ((GameObject)Play.Get("Todd")).transform.position.x);
    }

    [Fact]
    public void An_obstacle_costs_0_8_seconds() {

        Play.Start();
        Play.StartGame();
        // Picks an edge lane other than the route's start, and the assert makes sure its climb
        // meets an obstacle.
        int lane = (int)Play.Get("l") == 0 ? 6 : 0;
        Assert.True(Play.Walk(lane).blocked);

        Play.Do("tap " + Play.Lane(lane) + " 300");
        float left = (float)Play.Get("time_left");
        // Keeps the time left from the frame before the obstacle phase begins, so the drop spans
        // just that one frame.
        while (Play.Phase != Phase_type.Stage_Obstacles) {

            left = (float)Play.Get("time_left");
            Engine.Frame();
        }
        // The drop is the 0.8-second cost plus one 1/60-second frame, checked to 3 decimal places.
        Assert.Equal(0.8f + 1f / 60f, left - (float)Play.Get("time_left"), 3);
    }

    [Fact]
    public void An_answered_rate_prompt_and_Later_keep_it_away() {

        Play.Start();
        Play.StartGame();
        Play.TimeOut();
        Play.Do("tap 540 710");
        Play.TimeOut();
        // LATER, the middle button, saves 0 and keeps the prompt away for the rest of this start.
        Play.Do("tap 636 826");
        Play.Do("tap 540 710");
        Play.TimeOut();
        Assert.DoesNotContain("ENJOYING", Play.Screen);
        Assert.Contains("\"review\":\"0\"", File.ReadAllText(Play.Prefs));

        for (int start = 0; start < 2; start++) {

            Play.Start(again: true);
            IAPHandler.recover_AP(false);
            Play.StartGame();
            Play.TimeOut();
            Play.Do("tap 540 710");
            Play.TimeOut();
            // After the first restart the prompt shows again at the second game's end; NEVER, the
            // left button, saves 1, so it doesn't show after the next restart.
            Assert.Equal(start == 0, Play.Screen.Contains("ENJOYING"));
            Play.Do("tap 444 826");
        }
        Assert.Contains("\"review\":\"1\"", File.ReadAllText(Play.Prefs));
    }

    [Fact]
    public void An_ad_closed_before_its_reward_asks_to_watch_it_completely() {

        Play.Start();
        Play.UseAllPaper();
        // Calls the close handler with no reward given, since Start cleared the rewarded flag.
        new AdsHandler().v_HandleOnAdClosed(null, EventArgs.Empty);

        Assert.True(global::Main.trigger1);
        Assert.Equal("Please watch ad completely.", global::Main.message);
        // The unrewarded close sets the message trigger and gives back no paper.
        Assert.Equal(0, IAPHandler.check_AP());
    }

    [Fact]
    public void On_iOS_restore_brings_back_an_owned_purchase() {

        Play.Start();
        // On iOS, restore with nothing owned only reports the check and keeps 3 papers.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Play.Do("tap 130 130");
        Play.Do("tap 540 660");
        Play.Do("wait 1");
        Assert.Contains("Checked purchases.", Play.Screen);
        Assert.Contains("x 3", Play.Screen);

        Store.owned.Add(IAPHandler.kProductIDNonConsumable);
        try {

            // The wait lets the first message end before restoring again with the product owned.
            Play.Do("wait 1.5");
            Play.Do("tap 540 660");
            Play.Do("wait 1");
            Assert.Contains("x ∞", Play.Screen);
        }
        finally {

            Store.owned.Clear();
        }
    }
}
