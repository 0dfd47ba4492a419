// One test a job of the game, played through the start's scene with typed touches.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Plays the game from its title screen through typed taps and waits, then checks what shows on
/// screen, what was printed, the phase and the saved prefs. Each test begins with Play.Start, which
/// gives a fresh scene and PlayerPrefs file. Play.Start(again: true) restarts on the same file to
/// check what was kept. Taps are screen pixels and a wait moves game time on by that many seconds.
/// The store's flags and owned products are static, so tests that set them clear them in a finally
/// block.
/// </summary>
public class JobTests {

    [Fact]
    public void Start_shows_the_title_the_HUD_and_the_banner() {

        Play.Start();

        // On a new prefs file the HUD shows 3 papers and both the score and the high score at 0m.
        Assert.Contains("sprites: Title | TouchStart | Button_Settings | Button_MoreGames", Play.Screen);
        Assert.Contains("x 3 | SCORE : 0m | HIGH : 0m", Play.Screen);
        Assert.Contains("ad: banner shows at Top", Play.Out.ToString());
    }

    [Fact]
    public void A_tap_on_the_title_uses_a_paper_and_builds_stage_1() {

        Play.Start();
        // Tapping the start spot on the title uses one paper, so the count drops from 3 to 2
        // before any stage is built.
        Play.Do("tap 540 600");

        Assert.Contains("x 2", Play.Screen);
        Assert.Contains("sound: GameStart", Play.Out.ToString());

        // Three seconds is enough for the title to go and for stage 1 to stand idle with its tiles
        // and the climber.
        Play.Do("wait 3");
        Assert.Equal(Phase_type.Stage_Idle, Play.Phase);
        Assert.Contains("Tile_Ver", Play.Screen);
        Assert.Contains("Todd_Idle", Play.Screen);
        Assert.DoesNotContain("sprites: Title", Play.Screen);
    }

    [Fact]
    public void Climbing_the_route_reaches_the_next_stage_and_removes_stages_far_below() {

        Play.Start();
        Play.StartGame();
        Play.Do("wait 4");
        // Time left is read before the climb so the test can show that finishing a stage adds
        // time.
        float left = (float)Play.Get("time_left");
        Play.ClimbStage();

        Assert.Equal(Phase_type.Stage_Idle, Play.Phase);
        Assert.True((float)Play.Get("time_left") > left);
        Assert.Contains("SCORE : 10m", Play.Screen);
        // Each stage is worth 10m of score, and after the first one the camera stands at y 20.
        Assert.Equal(20f, Camera.main.transform.position.y);

        Play.ClimbStage();
        Assert.Contains("SCORE : 20m", Play.Screen);
        // After the second stage, no object that carries Object_Destroyer may lie below y 14.
        Assert.DoesNotContain(Play.Objects(), o => o.transform.position.y < 14f && o.GetComponent<Object_Destroyer>() != null);
    }

    [Fact]
    public void When_the_time_runs_out_Todd_poops_and_the_game_over_dialog_saves_the_high_score() {

        Play.Start();
        Play.StartGame();
        Play.ClimbStage();
        // After the time that one stage added, 11 seconds runs the clock out and the climber
        // poops; 2 more seconds bring the game-over dialog.
        Play.Do("wait 11");

        Assert.Equal(Phase_type.Stage_Poop, Play.Phase);
        Assert.Contains("Todd_Poop", Play.Screen);

        Play.Do("wait 2");
        Assert.Equal(Phase_type.GameOver, Play.Phase);
        Assert.Contains("Todd_Crying", Play.Screen);
        Assert.Contains("SHAME!\\nYOU POOPED\\nON YOUR PANTS... | YOUR SCORE :\\n10m", Play.Screen);

        // A restart on the same prefs file shows the saved high score of 10m.
        Play.Start(again: true);
        Assert.Contains("HIGH : 10m", Play.Screen);
    }

    [Fact]
    public void Reaching_1000m_shows_the_ending() {

        Play.Start();
        Play.StartGame();
        // Each climb adds 10m, so 100 stages reach 1000m, where the phase leaves Stage_Idle for
        // the ending.
        while (Play.Phase == Phase_type.Stage_Idle) { Play.ClimbStage(); }

        Assert.Equal(Phase_type.Ending, Play.Phase);
        Assert.Contains("sound: Happy", Play.Out.ToString());
        Assert.Contains("Todd_Happy_0", Play.Screen);
        Assert.Contains("CONGRATULATIONS!", Play.Screen);
        Assert.Contains("YOUR SCORE :\\n1000m", Play.Screen);

        // The share button on the ending posts the success picture and a text of its own.
        Play.Do("tap 790 710");
        Play.Do("wait 0.1");
        Assert.Contains("facebook: photo posted: https://drive.google.com/uc?authuser=0&id=YOUR_SUCCESS_IMAGE_FILE_ID", Play.Out.ToString());
        Assert.Contains("Phew! I've reached toilet", Play.Out.ToString());
    }

    [Fact]
    public void Replay_starts_a_new_game_at_once_and_Home_returns_to_the_title() {

        Play.Start();
        // Marking the rate prompt as answered keeps it from covering the dialog when the second
        // game ends.
        IAPHandler.review = 1;
        Play.StartGame();
        Play.TimeOut();
        // Replay starts another game at once and uses a second paper, leaving 1.
        Play.Do("tap 540 710");
        Play.Do("wait 0.1");

        Assert.Equal(Phase_type.Stage_Idle, Play.Phase);
        Assert.Contains("x 1", Play.Screen);
        Assert.Contains("Tile_Ver", Play.Screen);

        Play.TimeOut();
        Play.Do("tap 290 710");
        Play.Do("wait 0.1");
        Assert.Equal(Phase_type.Title, Play.Phase);
        Assert.Contains("sprites: Title | TouchStart | Button_Settings | Button_MoreGames", Play.Screen);
    }

    [Fact]
    public void Share_posts_a_photo_with_the_score_and_says_so() {

        Play.Start();
        Play.StartGame();
        Play.TimeOut();
        // Share from the game-over dialog logs in to Facebook first, then posts the failure
        // picture with the 0m score.
        Play.Do("tap 790 710");
        Play.Do("wait 1");

        string output = Play.Out.ToString();
        Assert.Contains("facebook: logged in with publish_pages", output);
        Assert.Contains("facebook: photo posted: https://drive.google.com/uc?authuser=0&id=YOUR_FAILURE_IMAGE_FILE_ID", output);
        Assert.Contains("Oops! I've reached 0m", output);
        Assert.Contains("Shared to Facebook.", Play.Screen);

        // The message lasts 2 seconds, so after 1 + 1.5 seconds it is gone and the dialog is back.
        Play.Do("wait 1.5");
        Assert.Equal(Phase_type.GameOver, Play.Phase);
    }

    [Fact]
    public void Settings_toggle_and_save_the_volumes_restore_ends_its_wait_and_a_tap_outside_closes() {

        Play.Start();
        Play.Do("tap 130 130");
        Assert.Contains("SETTINGS", Play.Screen);

        // Each of these two taps turns off one volume checkbox, so two checkbox_0 sprites show.
        Play.Do("tap 740 1120");
        Play.Do("tap 740 920");
        Assert.Contains("checkbox_0 x 2", Play.Screen);

        // Restore purchases waits for the store, and here the wait ends within 2.5 seconds with
        // settings shown again.
        Play.Do("tap 540 660");
        Assert.Equal(Phase_type.Wait_RestorePurchase, Play.Phase);
        Play.Do("wait 2.5");
        Assert.Equal(Phase_type.Settings, Play.Phase);

        Play.Do("tap 540 1800");
        Assert.Equal(Phase_type.Title, Play.Phase);
        Assert.DoesNotContain("SETTINGS", Play.Screen);

        Play.Start(again: true);
        // The turned-off volumes were saved, so after a restart both read 0 and a started game
        // plays no sound.
        Assert.Equal(0f, IAPHandler.volume_Music);
        Assert.Equal(0f, IAPHandler.volume_Sound);
        Play.Do("tap 540 600");
        Assert.DoesNotContain("sound:", Play.Out.ToString());
    }

    [Fact]
    public void More_Games_opens_the_developer_page() {

        Play.Start();
        // The top-right button opens the developer page and leaves the phase at Title.
        Play.Do("tap 950 130");

        Assert.Contains("open URL: https://play.google.com/store/apps/developer?id=Example+Studio", Play.Out.ToString());
        Assert.Equal(Phase_type.Title, Play.Phase);
    }

    [Fact]
    public void Papers_are_used_kept_across_restarts_and_counted_down_when_none_are_left() {

        Play.Start();
        Play.StartGame();
        // The paper used by the first game stays used after a restart on the same prefs file.
        Play.Start(again: true);
        Assert.Contains("x 2", Play.Screen);

        // Two more uses leave no paper, and the HUD then shows a countdown to the next paper of a
        // little under ten minutes.
        IAPHandler.use_AP();
        IAPHandler.use_AP();
        Play.Do("wait 0.1");
        Assert.Matches(new Regex(@"\| 09:5\d \|"), Play.Screen);
    }

    [Fact]
    public void With_no_paper_the_dialog_shows_around_the_camera_and_a_tap_outside_returns() {

        Play.Start();
        IAPHandler.review = 1;
        Play.StartGame();
        Play.ClimbStage();
        Play.TimeOut();
        Play.Do("tap 290 710");
        Play.UseAllPaper();
        // With no paper left, the start tap opens the no-paper dialog instead of a game.
        Play.Do("tap 540 600");

        Assert.Equal(Phase_type.NotEnoughAP, Play.Phase);
        Assert.Contains("OOPS...! | NOT ENOUGH\\nTOILET PAPER...", Play.Screen);
        Assert.Contains("Todd_not_enough_AP | Button_Purchase | Button_WatchAd", Play.Screen);

        // A tap outside the dialog goes back to the title.
        Play.Do("tap 540 1800");
        Assert.Equal(Phase_type.Title, Play.Phase);
        Assert.DoesNotContain("OOPS", Play.Screen);
    }

    [Fact]
    public void Buying_is_declined_by_billing_and_goes_through_only_when_the_store_says_paid() {

        Play.Start();
        Play.UseAllPaper();
        Play.Do("tap 540 600");
        // The purchase button asks the store for the unlimited-play product, which billing
        // declines by default.
        Play.Do("tap 340 710");
        Play.Do("wait 1");

        Assert.Contains("store: com.prisanex.toiletrush.unlimited_play asked for, declined", Play.Out.ToString());
        Assert.Contains("Purchase Failed.", Play.Screen);

        try {

            // From here on the store answers paid, and the 1.5 seconds let the failure message end
            // first.
            Store.answersPaid = true;
            Play.Do("wait 1.5");
            Play.Do("tap 340 710");
            Play.Do("wait 1");
            Assert.Contains("Purchase succeeded.\\nThank you!", Play.Screen);

            Play.Do("wait 1.5");
            Assert.Equal(Phase_type.Title, Play.Phase);
            Assert.Contains("x ∞", Play.Screen);
        }
        finally {

            // Store state is static and later tests share it, so it is reset even when an assert
            // fails.
            Store.answersPaid = false;
            Store.owned.Clear();
        }
    }

    [Fact]
    public void A_watched_ad_charges_the_papers_and_closes_the_dialog_back() {

        Play.Start();
        Play.StartGame();
        Play.TimeOut();
        Play.UseAllPaper();
        // Replay with no paper opens the no-paper dialog instead of a new game.
        Play.Do("tap 540 710");
        Assert.Equal(Phase_type.NotEnoughAP, Play.Phase);

        // The watch-ad button plays a rewarded video, and its reward brings the papers back to 3.
        Play.Do("tap 740 710");
        Play.Do("wait 1");
        Assert.Contains("ad: rewarded video played", Play.Out.ToString());
        Assert.Contains("Papers are charged.\\nThank you!", Play.Screen);

        Play.Do("wait 1.5");
        // After the message, play returns to the dialog it came from, which here is game over.
        Assert.Equal(Phase_type.GameOver, Play.Phase);
        Assert.Contains("x 3", Play.Screen);
        Assert.Contains("SHAME!", Play.Screen);
    }

    [Fact]
    public void The_rate_prompt_comes_at_the_end_of_the_second_game_and_OK_opens_the_store() {

        Play.Start();
        Play.StartGame();
        Play.TimeOut();
        Assert.DoesNotContain("ENJOYING THIS GAME?", Play.Screen);

        // Replay starts the second game, and the prompt shows only when that game ends.
        Play.Do("tap 540 710");
        Play.TimeOut();
        Assert.Contains("ENJOYING THIS GAME? | Please rate it on the store\\nand write a review :D | NEVER | LATER | OK", Play.Screen);

        // The OK button opens the store page and saves the prompt as answered in the prefs file.
        Play.Do("tap 828 826");
        Play.Do("wait 0.1");
        Assert.Contains("open URL: market://details?id=com.PrisaNex.NightyNight", Play.Out.ToString());
        Assert.DoesNotContain("ENJOYING", Play.Screen);
        Assert.Equal(Phase_type.GameOver, Play.Phase);
        Assert.Contains("\"review\":\"1\"", File.ReadAllText(Play.Prefs));
    }

    [Fact]
    public void A_message_shows_for_2_seconds_then_play_goes_back() {

        Play.Start();
        Play.UseAllPaper();
        Play.Do("tap 540 600");
        Play.Do("tap 340 710");
        // At 1.9 seconds the 2-second message still shows, and 0.2 seconds more takes it past its
        // end.
        Play.Do("wait 1.9");
        Assert.Equal(Phase_type.Message, Play.Phase);
        Assert.Contains("Purchase Failed.", Play.Screen);

        Play.Do("wait 0.2");
        Assert.Equal(Phase_type.NotEnoughAP, Play.Phase);
        Assert.DoesNotContain("Purchase Failed.", Play.Screen);
        Assert.Contains("OOPS...!", Play.Screen);

        Play.Do("tap 540 1800");
        Assert.Equal(Phase_type.Title, Play.Phase);
    }

    [Fact]
    public void With_a_Korean_system_language_the_texts_are_Korean() {

        // LANG picks the language of the texts when the game starts.
        Play.Start(lang: "ko_KR.UTF-8");
        Play.UseAllPaper();
        Play.Do("tap 540 600");
        Assert.Contains("앗...! | 휴지가\\n부족해요...", Play.Screen);

        Play.Do("tap 740 710");
        Play.Do("wait 1");
        Assert.Contains("휴지가 충전되었습니다.\\n감사합니다!", Play.Screen);
    }
}
