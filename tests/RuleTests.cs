/*
 * Each fact builds a fresh session through the Play helpers, moves simulated time with Wait, taps
 * named objects and runs named events such as "enter X" or "hit Obstacle". It then checks
 * PlayerPrefs, scene objects and the printed log. Private fields and methods are read, set and
 * called by reflection, so renaming one of them breaks these tests at run time, not at compile
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void RandomManager_draws_from_its_tables()
    {
        Menu();
        // After 2000 draws of RRandom(5), every value from 0 to 4 must appear and nothing else;
        // sorting the distinct values keeps the check free of draw order.
        var picks = Enumerable.Range(0, 2000).Select(i => RandomManager.RRandom(5)).ToList();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, picks.Distinct().OrderBy(p => p));
        var stage2 = Enumerable.Range(0, 1000).Select(i => RandomManager.Stage2Random()).ToList();
        var stage3 = Enumerable.Range(0, 1000).Select(i => RandomManager.Stage3Random()).ToList();
        Assert.All(stage2.Concat(stage3), v => Assert.InRange(v, 1, 2));
        // Out of 1000 draws, 620 to 780 ones are allowed for stage 2 and 720 to 880 for stage 3,
        // so stage 3 must favour 1 more strongly.
        Assert.InRange(stage2.Count(v => v == 1), 620, 780);
        Assert.InRange(stage3.Count(v => v == 1), 720, 880);
    }

    [Fact]
    public void Roads_come_from_stage_1_then_lean_to_stage_2_then_3_and_never_repeat()
    {
        Menu();
        var gm = GameManager.Instance;
        var last = new List<Object>();
        // Sets the road count, calls the private CreateRoad, keeps the road it made, and names its
        // stage by list membership; a road in neither of the first two lists counts as stage 3.
        System.Func<int, int> stage = count =>
        {
            SetField(gm, "roadsCount", count);
            Call(gm, "CreateRoad");
            var road = (Object)Field(gm, "LastGenRoad");
            last.Add(road);
            return gm.stage1Roads.Contains(road) ? 1 : gm.stage2Roads.Contains(road) ? 2 : 3;
        };
        Assert.All(Enumerable.Range(0, 20).Select(i => stage(3)).ToList(), st => Assert.Equal(1, st));
        // At a count of 14, between 130 and 190 of the 200 roads must come from stage 2; at 15 the
        // same range must come from stage 3.
        Assert.InRange(Enumerable.Range(0, 200).Count(i => stage(14) == 2), 130, 190);
        Assert.InRange(Enumerable.Range(0, 200).Count(i => stage(15) == 3), 130, 190);
        // This spans all 420 roads, including the seams between the three phases, so no road may
        // follow itself even when the count changes.
        for (int i = 1; i < last.Count; i++) Assert.NotSame(last[i - 1], last[i]);
    }

    [Fact]
    public void A_stage_3_pick_drops_its_weight_and_keeps_the_sum()
    {
        Menu();
        var gm = GameManager.Instance;
        float sum = (float)Field(gm, "stage3WeightSum");
        for (int n = 0; n < 20; n++)
        {
            var before = (float[])gm.stage3Weights.Clone();
            int picked = (int)Call(gm, "Stage3WeightRandom");
            // The picked weight is split evenly: it shrinks to share and every other weight gains
            // share. For example, weights 1,1,1,1 with index 2 picked give share 0.25, then
            // 1.25,1.25,0.25,1.25, and the sum stays 4.
            float share = before[picked] / before.Length;
            for (int i = 0; i < before.Length; i++)
                Assert.Equal(i == picked ? share : before[i] + share, gm.stage3Weights[i], 4);
            // The sum is checked to fewer places than each weight because rounding builds up over
            // 20 picks.
            Assert.Equal(sum, gm.stage3Weights.Sum(), 3);
        }
    }

    [Fact]
    public void Scores_come_oldest_first_recolour_every_third_and_trim_old_roads()
    {
        Playing();
        var gm = GameManager.Instance;
        var pending = (List<int>)Field(gm, "preScores");
        pending.Clear();
        // Replaces the pending scores with a known queue. The first two calls must add 2 and then
        // 5, giving 7, which shows the oldest value is taken first.
        pending.AddRange(new[] { 2, 5, 1, 1, 1 });
        var clips = new List<string>();
        for (int i = 0; i < 2; i++) { gm.addScore(); clips.Add(gm.sound.clip.name); }
        Assert.Equal(7, gm.getScore());
        Assert.Equal(5, gm.prevPreScore);
        s.Wait(1);
        // After two scores, the player's top colour is that of preset 4.
        Assert.Equal(gm.playerMats[4].GetColor("_TopColor"), gm.PlayerMat.GetColor("_TopColor"));
        gm.addScore();
        int preset = (int)Field(gm, "colorNow");
        Assert.NotEqual(4, preset);
        s.Wait(3.5f);
        // The third score moves to a new preset, and the fade must reach it within 3.5 s. The
        // colours are compared as text, which rounds the components.
        Assert.Equal(gm.playerMats[preset].GetColor("_TopColor").ToString(), gm.PlayerMat.GetColor("_TopColor").ToString());
        for (int i = 0; i < 2; i++) { gm.addScore(); clips.Add(gm.sound.clip.name); }
        // Clips are recorded for scores 1, 2, 4 and 5 only, since the third call's clip is not
        // added.
        Assert.Equal(new[] { "score0", "score1", "score3", "score0" }, clips);
        var roads = (List<GameObject>)Field(gm, "roads");
        // Waits in 0.1 s steps, up to 100 of them, until more than 20 roads exist, so the trim
        // below has roads to remove.
        for (int i = 0; i < 100 && roads.Count <= 20; i++) s.Wait(0.1f);
        var oldest = roads.Take(10).ToList();
        int count = roads.Count;
        pending.Add(1);
        gm.addScore();
        // The next score drops the ten oldest roads from the list at once. A frame later their
        // objects are destroyed, and Unity's == then reports them as null.
        Assert.Equal(count - 10, roads.Count);
        s.Wait(0.1f);
        Assert.All(oldest, r => Assert.True(r == null));
    }

    [Fact]
    public void StartGame_shows_the_tutorial_for_the_deaths_so_far()
    {
        Menu();
        var screens = new[] { "Tutorial1", "Tutorial2", "Tutorial3", "MainStart" };
        for (int over = 0; over < 4; over++)
        {
            PlayerPrefs.SetInt("v_over", over);
            GameManager.Instance.StartGame();
            // For v_over 0 to 3, exactly one screen is active: the tutorial at that index, or
            // MainStart at 3.
            for (int i = 0; i < 4; i++) Assert.Equal(i == over, Obj(screens[i]).activeSelf);
        }
    }

    [Fact]
    public void Game_over_counts_once_a_run()
    {
        Playing(("v_over", 5));
        s.Wait(1.5f);
        // A second call in the same run must neither add to v_over nor make a second explosion; a
        // new run after Replay counts again.
        GameManager.Instance.gameOver();
        GameManager.Instance.gameOver();
        Assert.Equal(6, PlayerPrefs.GetInt("v_over"));
        Assert.Single(Engine.Objects, o => o.name == "Explosion(Clone)");
        s.Wait(1.5f);
        s.Tap("Replay");
        GameManager.Instance.gameOver();
        Assert.Equal(7, PlayerPrefs.GetInt("v_over"));
    }

    [Fact]
    public void A_score_equal_to_the_best_is_not_a_new_best()
    {
        Playing(("highScore", 2));
        var pending = (List<int>)Field(GameManager.Instance, "preScores");
        // Putting 2 at the front makes the next score exactly equal the stored best of 2. No
        // report, no best popup and an unchanged highScore are expected.
        pending.Insert(0, 2);
        GameManager.Instance.addScore();
        Die();
        s.Wait(1);
        Assert.DoesNotContain("reported", Log);
        Assert.True(Obj("ScoreFlag").activeSelf);
        Assert.False(Obj("BestScorePopUp").activeSelf);
        Assert.Equal(2, MenuManager.Instance.highScore);
    }

    [Fact]
    public void Zones_and_timing_pick_the_jump()
    {
        Playing();
        var ball = Obj("Player");
        var rb = ball.GetComponent<Rigidbody>();
        // Resets the ball to a fixed spot at rest, optionally enters a zone, then taps or lets one
        // 60 fps frame pass, and returns the horizontal speed. Each zone is exited after use so it
        // does not carry into the next jump.
        System.Func<string, bool, float> jump = (zone, tap) =>
        {
            ball.transform.position = new Vector3(0, 1, -2.5f);
            rb.velocity = Vector3.zero;
            if (zone != null) s.Run("enter " + zone);
            if (tap) s.Tap(); else s.Wait(1f / 60);
            return new Vector3(rb.velocity.x, 0, rb.velocity.z).magnitude;
        };
        Assert.Equal(6, jump(null, true), 2);
        Assert.Equal(12.727f, jump("Springer", true), 2);
        s.Run("exit Springer");
        Assert.True(Obj("Springer").GetComponent<Animation>().isPlaying);
        Assert.Equal(8.9f, jump("PreTriangle", true), 2);
        Assert.Equal(8.9f, jump("AutoSpringer", false), 2);
        s.Run("exit AutoSpringer");
        Assert.Equal(12.727f, jump("AutoSpringer2", false), 2);
        s.Run("exit AutoSpringer2");

        ball.transform.position = new Vector3(0, 1.6f, -2.5f);
        rb.velocity = Vector3.zero;
        // At this height a tap does not lift the ball at once. Half a second later it is rising
        // with no further tap.
        s.Tap();
        Assert.True(rb.velocity.y <= 0);
        s.Wait(0.5f);
        Assert.True(rb.velocity.y > 0);
    }

    [Fact]
    public void Only_a_fall_past_a_death_trigger_or_an_obstacle_kills_and_not_when_immortal()
    {
        Playing();
        s.Wait(1.5f);
        var ball = Obj("Player");
        ball.transform.position = new Vector3(0, 1, -2.5f);
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        s.Run("enter DeathTrigger");
        s.Run("hit HelixPiece");
        Get<Player>().immortal = true;
        s.Run("hit Obstacle");
        // Neither the helix hit just after the death trigger nor the obstacle hit while immortal
        // has made an explosion.
        Assert.Null(Obj("Explosion(Clone)"));
        Get<Player>().immortal = false;
        s.Wait(1.2f);
        s.Run("hit HelixPiece");
        Assert.NotNull(Obj("Explosion(Clone)"));
    }

    [Fact]
    public void GoPlay_plays_an_owned_skin_opens_a_like_or_reverts_a_locked_one()
    {
        Menu();
        s.Tap("Skins");
        s.Wait(1);
        var cs = Get<CharacterSlider>();
        var skins = (Skin[])Field(cs, "skins");
        // Skin 0 is owned, so goPlay returns 0 and keeps it. Locked skin 5 also returns 0 but
        // reverts to skin 0, while skins 4 and 2 return 1 and set their like keys.
        Assert.Equal(0f, cs.goPlay());
        Assert.Same(skins[0], Field(cs, "mainSkin"));
        SetField(cs, "mainSkin", skins[5]);
        Assert.Equal(0f, cs.goPlay());
        Assert.Same(skins[0], Field(cs, "mainSkin"));
        SetField(cs, "mainSkin", skins[4]);
        Assert.Equal(1f, cs.goPlay());
        Assert.Equal(1, PlayerPrefs.GetInt("liked2"));
        Assert.True(((Skin)Field(cs, "mainSkin")).forPlay);
        SetField(cs, "mainSkin", skins[2]);
        Assert.Equal(1f, cs.goPlay());
        Assert.Equal(1, PlayerPrefs.GetInt("liked1"));
        Assert.True(PlayerPrefs.HasKey("skin2"));
    }

    [Fact]
    public void With_every_skin_owned_the_gift_is_coins_and_BuySkin_does_nothing()
    {
        // All eight skins are owned and there are 150 coins. The death gift must be coins, and
        // BuySkin must change neither the main skin nor the balance.
        Playing(Enumerable.Range(0, 8).Select(i => ("skin" + i, 0)).Append(("coins", 150)).ToArray());
        Die();
        s.Wait(1.5f);
        Assert.True(Get<Gifts>().CoinsGift.activeSelf);
        Assert.False(Get<Gifts>().NewSkinGift.activeSelf);
        var main = Get<CharacterSlider>().getMainSkin();
        Get<CharacterSlider>().BuySkin();
        s.Wait(2);
        Assert.Same(main, Get<CharacterSlider>().getMainSkin());
        Assert.Equal(150, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void The_coins_gift_comes_once_a_wait()
    {
        Playing(("coins", 10));
        Die();
        s.Wait(1.5f);
        s.Tap("Gifts");
        // Tapping the gift raises the coins from 10 to 30. A second death in the same session must
        // show no active Gifts object.
        Assert.Equal(30, PlayerPrefs.GetInt("coins"));
        Assert.True(Get<Gifts>().CoinsGiftEffect.activeSelf);
        s.Tap("Replay");
        Die();
        s.Wait(1.5f);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Gifts" && o.activeSelf);
    }

    [Fact]
    public void Leaving_a_tutorial_zone_ends_the_prompt()
    {
        Playing();
        s.Run("enter TutorialZone");
        s.Wait(1.1f);
        s.Run("exit TutorialZone");
        Assert.False(Obj("Finger").activeSelf);
        Assert.False(Get<Player>().tutorial);
    }

    [Fact]
    public void The_defaults_are_not_written_again()
    {
        // Passing any pref marks a returning player. After startup the given coins must be
        // untouched and v_over must stay unwritten.
        Start(("coins", 50));
        s.Wait(0.1f);
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        Assert.False(PlayerPrefs.HasKey("v_over"));
    }
}
