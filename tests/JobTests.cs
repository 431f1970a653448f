/*
 * xUnit facts drive the game through the Play base class. Each test reaches a state with helpers
 * such as Start, Menu or Playing, advances simulated time with s.Wait, and acts through s with
 * taps, a drag and named events. It then checks objects found by name, saved PlayerPrefs keys and
 * lines in Log. Many waits sit just before or after a game delay or tween, so changing such a
 * length in the game can move an assertion to the other side of its threshold. Private state is
 * read by reflection through Field. One fact steps frames itself with Input.Set and Engine.Frame,
 * and another swaps Engine.Out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, driven as a player drives the host.</summary>
public class JobTests : Play
{
    [Fact]
    public void Splash_loads_the_game_and_writes_the_defaults()
    {
        Start();
        // The splash camera must still exist at 2.9 s and be gone by 3.1 s, which pins the
        // splash's end inside that window. A splash that ends earlier or later fails one of the
        // two asserts.
        s.Wait(2.9f);
        Assert.NotNull(GameObject.Find("Splash Camera"));
        s.Wait(0.2f);
        Assert.Null(GameObject.Find("Splash Camera"));
        Assert.NotNull(MenuManager.Instance);
        Assert.False(Get<Splash>().GetComponent<SpriteRenderer>().enabled);
        // Every key must be written on the first start. The key is passed as the assert message,
        // so a failure names it.
        foreach (var key in new[] { "skin0", "v_over", "highScore", "firstrun", "muted", "bc", "coins" })
            Assert.True(PlayerPrefs.HasKey(key), key);
    }

    [Fact]
    public void Menu_slides_in_with_coins_best_and_mute()
    {
        // Menu takes key and value pairs for PlayerPrefs. Here muted 1 is what must give volume 0
        // and show soundUnMute instead of soundMute.
        Menu(("coins", 37), ("highScore", 12), ("muted", 1));
        Assert.Equal(0, Obj("MainUp").transform.localPosition.y, 3);
        Assert.Equal(0, Obj("MainDown").transform.localPosition.y, 3);
        // The /100 in the text is the gift price that The_gift_at_100_coins_is_a_new_skin spends:
        // 130 coins become 30.
        Assert.Contains("text Coins: 37/100", Log);
        Assert.Contains("text Best: 12", Log);
        Assert.True(Obj("soundUnMute").activeSelf);
        Assert.False(Obj("soundMute").activeSelf);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, MenuManager.Instance.fader.color.a, 3);
        Assert.Equal(3.3f, Camera.main.transform.position.y, 3);
        // The height and a field of view below the Camera stub's default of 60 show that the menu
        // has set its own view.
        Assert.True(Camera.main.fieldOfView < 60);
    }

    [Fact]
    public void Play_starts_a_run_with_the_chosen_skin()
    {
        Start();
        s.Wait(3.7f);
        s.Tap("Play");
        Assert.Contains("ads: banner shown", Log);
        Assert.True(Obj("Tutorial1").activeSelf);
        Assert.Equal("Skin0(Clone)", Obj("SkinParent").transform.GetChild(0).gameObject.name);
        Assert.True(Obj("Music1").GetComponent<AudioSource>().isPlaying);
        s.Wait(1.5f);
        // After 1.5 s MainDown must both rest at y −10 and be inactive, so a slide-out that
        // finishes without hiding the panel fails.
        Assert.Equal(-10, Obj("MainDown").transform.localPosition.y, 3);
        Assert.False(Obj("MainDown").activeSelf);
        Assert.True(Obj("Player").transform.position.x > 0);
    }

    [Fact]
    public void Roads_are_built_below_with_a_gate_above_each()
    {
        Playing();
        s.Wait(3);
        // Entries alternate road and gate: even indices are roads, odd ones gates. With at least 8
        // entries there are at least four roads, and the first four come from Road0 or Road1.
        var roads = (List<GameObject>)Field(GameManager.Instance, "roads");
        Assert.True(roads.Count >= 8);
        var names = roads.Where((r, i) => i % 2 == 0).Select(r => r.name).ToList();
        Assert.All(names.Take(4), n => Assert.True(n.StartsWith("Road0") || n.StartsWith("Road1"), n));
        // Neighbouring roads never share a prefab name.
        for (int i = 1; i < names.Count; i++) Assert.NotEqual(names[i - 1], names[i]);
        Assert.All(roads.Where((r, i) => i % 2 == 1), q => Assert.NotNull(q.GetComponentInChildren<ScoreColor>()));
        // Each road sits 0.27 below the gate after it; e.g. a gate at y 5 puts its road at 4.73.
        Assert.Equal(roads[1].transform.position.y - 0.27f, roads[0].transform.position.y, 3);
        Assert.Contains(roads, r => r.name.StartsWith("Road") && r.GetComponentsInChildren<Coin>().Length == 1);
        Assert.Single(Engine.Objects, o => o.name == "Flag" && o.activeSelf);
    }

    [Fact]
    public void A_gate_adds_the_oldest_road_score()
    {
        Playing();
        s.Wait(0.3f);
        // The first gate must raise the score from 0 to at least 1. The same number must appear in
        // ScoreText and in the +score popup.
        s.Run("enter ScoreDoor");
        s.Wait(0.2f);
        int score = GameManager.Instance.getScore();
        Assert.True(score >= 1);
        Assert.Contains("text ScoreText: " + score, Log);
        Assert.Contains("text PlusScore: +" + score, Log);
        Assert.Equal("score0", GameManager.Instance.sound.clip.name);
    }

    [Fact]
    public void A_tap_on_the_ground_jumps_and_the_air_slows_time()
    {
        Playing();
        s.Tap();
        var ball = Obj("Player").GetComponent<Rigidbody>();
        Assert.True(ball.velocity.y > 9);
        s.Wait(0.3f);
        // 0.3 s after the jump the ball is in the air and time runs at 0.7, to three decimals.
        Assert.Equal(0.7f, Time.timeScale, 3);
    }

    [Fact]
    public void Hitting_an_obstacle_ends_the_run()
    {
        Playing(("v_over", 4));
        s.Wait(0.5f);
        var trail = Get<Trailor>();
        // v_over goes from 4 to 5, so each death adds one. Die leaves the ball kinematic, so the
        // Rigidbody stub's Step stops moving it and its position stays at (0, 1, −2.5).
        Die();
        Assert.NotNull(Obj("Explosion(Clone)"));
        Assert.False(trail.enabled);
        var ball = Obj("Player");
        Assert.Equal(new Vector3(0, 1, -2.5f), ball.transform.position);
        Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, Obj("SkinParent").transform.childCount);
        Assert.Equal(5, PlayerPrefs.GetInt("v_over"));
        s.Wait(0.5f);
        // == null is used rather than Assert.Null so the check goes through UnityEngine.Object's
        // equality, which in Unity treats a destroyed object as null.
        Assert.True(trail == null);
    }

    [Fact]
    public void Game_over_shows_the_score_and_keeps_a_new_best()
    {
        // A highScore of 0 makes any positive score a new best, which is what must show
        // BestScorePopUp and report to the leaderboard.
        Playing(("coins", 7), ("highScore", 0));
        s.Wait(0.3f);
        s.Run("enter ScoreDoor");
        int score = GameManager.Instance.getScore();
        Die();
        s.Wait(0.3f);
        // The report must not happen within 0.3 s of the death, but must have happened 1 s later,
        // once OverUp has slid to y 0.
        Assert.DoesNotContain("leaderboard", Log);
        s.Wait(1);
        Assert.Equal(0, Obj("OverUp").transform.localPosition.y, 3);
        Assert.Contains("text Score: " + score, Log);
        Assert.Contains("text OverBest: " + score, Log);
        Assert.Contains("leaderboard: " + score + " reported", Log);
        Assert.Equal(score, PlayerPrefs.GetInt("highScore"));
        Assert.True(Obj("BestScorePopUp").activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("coins"));
        Assert.Single(Engine.Objects, o => o.name == "Gifts" && o.activeSelf);
        // The low-pass cutoff drops to 700 on game over. Replay must put it back to 22000.
        Assert.Equal(700, Obj("Music1").GetComponent<AudioLowPassFilter>().cutoffFrequency);
    }

    [Fact]
    public void Replay_runs_again_and_Home_returns_to_the_menu()
    {
        Playing();
        Die();
        s.Wait(1.5f);
        s.Tap("Replay");
        Assert.Equal(0, GameManager.Instance.getScore());
        // Replay must undo what Die set: score 0, a non-kinematic ball and an open filter.
        Assert.False(Obj("Player").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(22000, Obj("Music1").GetComponent<AudioLowPassFilter>().cutoffFrequency);
        Die();
        s.Wait(1.5f);
        s.Tap("Home");
        Assert.Contains("ads: banner removed", Log);
        s.Wait(1);
        // The Home fade must be fully opaque 1 s after the tap and clear again 1.5 s later, with
        // MainDown back at y 0.
        Assert.Equal(1, MenuManager.Instance.fader.color.a, 2);
        s.Wait(1.5f);
        Assert.Equal(0, MenuManager.Instance.fader.color.a, 2);
        Assert.Equal(0, Obj("MainDown").transform.localPosition.y, 3);
        s.Wait(20);
        Assert.False(Obj("Music1").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void A_coin_is_counted_and_saved()
    {
        Playing(("coins", 41));
        var mesh = Obj("CoinMesh");
        s.Run("enter Coin");
        // 41 plus 1 gives 42, saved before any wait, so the pickup writes PlayerPrefs at once
        // rather than at game over.
        Assert.Equal(42, PlayerPrefs.GetInt("coins"));
        Assert.Contains("text Coins: 42/100", Log);
        Assert.NotNull(Obj("CoinEffect(Clone)"));
        Assert.False(mesh.GetComponent<MeshRenderer>().enabled);
        s.Wait(1);
        // The coin mesh is hidden at once and destroyed within 1 s.
        Assert.True(mesh == null);
    }

    [Fact]
    public void Skins_slide_and_the_centred_one_plays()
    {
        // Writing skin0 to skin7 makes all eight skins present for the slider. The gift test
        // treats a key's presence as the unlock, whatever its value.
        Menu(Enumerable.Range(0, 8).Select(i => ("skin" + i, 0)).ToArray());
        s.Tap("Skins");
        s.Wait(0.1f);
        // Neighbouring skins sit 1.5 units apart on x.
        Assert.Equal(1.5f, Obj("Skin1").transform.localPosition.x - Obj("Skin0").transform.localPosition.x, 3);
        s.Drag(-250);
        s.Wait(2);
        // A −250 pixel drag must leave Skin0, and after 2 s the new centre skin must have settled
        // at x 0.
        var main = Get<CharacterSlider>().getMainSkin();
        Assert.NotEqual("Skin0", main.name);
        Assert.Equal(0, main.transform.localPosition.x, 2);
        s.Tap("Play2");
        s.Wait(0.1f);
        // mainSkin holds the number after "Skin": Skin3 gives Substring(4) "3", so the saved value
        // is 3. That skin's clone must be SkinParent's first child.
        Assert.Equal(main.name.Substring(4), PlayerPrefs.GetInt("mainSkin").ToString());
        Assert.Equal(main.name + "(Clone)", Obj("SkinParent").transform.GetChild(0).gameObject.name);
    }

    [Fact]
    public void A_like_unlocks_its_skin()
    {
        Menu();
        s.Tap("Skins");
        s.Wait(1);
        s.Tap("JalrotraLike");
        Assert.Contains("open https://www.facebook.com/examplestudio/", Log);
        // The like button must set liked3 and unlock skin7 together.
        Assert.Equal(1, PlayerPrefs.GetInt("liked3"));
        Assert.True(PlayerPrefs.HasKey("skin7"));
        Assert.True(Obj("Skin7").activeSelf);
        Assert.False(Obj("SkinExplode").activeSelf);
        s.Run("pause");
        s.Run("resume");
        // SkinExplode appears only after the pause and resume pair, not at the tap itself.
        Assert.True(Obj("SkinExplode").activeSelf);
    }

    [Fact]
    public void The_gift_at_100_coins_is_a_new_skin()
    {
        Playing(("coins", 130));
        Die();
        s.Wait(1.5f);
        s.Tap("Gifts");
        s.Wait(2);
        var bought = Enumerable.Range(1, 7).Where(i => PlayerPrefs.HasKey("skin" + i)).ToList();
        // Exactly one of skin1 to skin7 is unlocked, never 2 or 4. It must become active and be
        // the slider's main skin.
        Assert.Single(bought);
        Assert.DoesNotContain(bought[0], new[] { 2, 4 });
        Assert.True(Obj("Skin" + bought[0]).activeSelf);
        Assert.Equal("Skin" + bought[0], Get<CharacterSlider>().getMainSkin().name);
        Assert.Equal(30, PlayerPrefs.GetInt("coins"));
        Assert.True(Obj("SkinExplode").activeSelf);
    }

    [Fact]
    public void Mute_silences_and_is_saved()
    {
        Menu();
        s.Tap("Help");
        Assert.True(MenuManager.Instance.buttonSound.isPlaying);
        s.Tap("soundMute");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("muted"));
        Assert.True(Obj("soundUnMute").activeSelf);
        MenuManager.Instance.buttonSound.Stop();
        s.Tap("NoHelp");
        // Muted taps make no click: the sound is stopped by hand and must not restart on NoHelp.
        Assert.False(MenuManager.Instance.buttonSound.isPlaying);
        s.Tap("soundUnMute");
        Assert.Equal(1, AudioListener.volume);
        // Unmute writes muted as 0 rather than deleting the key.
        Assert.Equal(0, PlayerPrefs.GetInt("muted"));
    }

    [Fact]
    public void Music_crossfades_and_is_muffled_on_game_over()
    {
        Playing();
        AudioSource one = Obj("Music1").GetComponent<AudioSource>(), two = Obj("Music2").GetComponent<AudioSource>();
        s.Wait(29.6f);
        // Music2 is due near 29.6 s. The loop steps single frames, up to 30, until it plays, so a
        // small spread in start time still passes.
        for (int i = 0; i < 30 && !two.isPlaying; i++) s.Wait(Session.FrameTime);
        Assert.True(two.isPlaying);
        s.Wait(0.5f);
        Assert.Equal(0.5f, two.time, 1); // started once, not again by the checks after it
        s.Wait(2.5f);
        // Three seconds into the crossfade, Music2 must be louder than Music1.
        Assert.True(two.volume > one.volume);
        Die();
        s.Wait(0.5f);
        Assert.Equal(700, two.GetComponent<AudioLowPassFilter>().cutoffFrequency);
        s.Wait(20);
        s.Tap("Home"); // a few seconds before the clip's end
        s.Wait(20);
        Assert.False(one.isPlaying || two.isPlaying);
        // Once both tracks are silent, a key H event must start Music1 again.
        s.Run("key H");
        Assert.True(one.isPlaying);
    }

    [Fact]
    public void Link_buttons_open_their_pages()
    {
        Menu();
        foreach (var b in new[] { "Twitter", "Facebook", "RateUs", "JalrotraPage", "JalrotraFacebook", "JalrotraTwitter", "Cubway" })
            s.Tap(b);
        // The seven buttons together must log exactly seven open lines.
        Assert.Equal(7, Log.Split('\n').Count(l => l.StartsWith("open https://")));
    }

    [Fact]
    public void Popups_show_and_hide()
    {
        Menu();
        s.Tap("NoAds");
        Assert.True(Obj("NoAdsPopUp").activeSelf);
        s.Tap("CloseNoAds");
        Assert.False(Obj("NoAdsPopUp").activeSelf);
        s.Tap("Help");
        Assert.True(Obj("HelpPopUp").activeSelf);
        s.Tap("NoHelp");
        Assert.False(Obj("HelpPopUp").activeSelf);
    }

    [Fact]
    public void The_store_answers_unpaid_unless_a_test_pays()
    {
        Menu();
        s.Tap("NoAds");
        s.Tap("Purchase");
        s.Tap("Restore");
        // Telbetor_Services answers unpaid by default, so neither Purchase nor Restore may grant
        // NoAds or write na.
        Assert.False(MenuManager.Instance.NoAds);
        Assert.False(PlayerPrefs.HasKey("na"));
        // Setting its paid field makes the next Restore succeed and play NoAdsRestoreAnim.
        Get<Telbetor_Services>().paid = true;
        s.Tap("Restore");
        Assert.True(MenuManager.Instance.NoAds);
        Assert.True(PlayerPrefs.HasKey("na"));
        Assert.True(MenuManager.Instance.NoAdsRestoreAnim.isPlaying);
    }

    [Fact]
    public void The_leaderboard_shows_the_best_and_sharing_gives_coins()
    {
        Playing();
        s.Wait(0.3f);
        s.Run("enter ScoreDoor");
        int score = GameManager.Instance.getScore();
        Die();
        s.Wait(1.5f);
        s.Tap("Leaderboards");
        Assert.Contains("leaderboard: best " + score, Log);
        s.Tap("ShareBestScore");
        Assert.Contains("share: My best score is " + score, Log);
        // Sharing must leave coins at 10, since this test sets none, and must close
        // BestScorePopUp.
        Assert.Equal(10, PlayerPrefs.GetInt("coins"));
        Assert.False(Obj("BestScorePopUp").activeSelf);
        s.Wait(0.5f);
        // Half a second later the bonus text is mid-fade, with alpha between 0.3 and 0.7.
        Assert.InRange(MenuManager.Instance.bonusText.color.a, 0.3f, 0.7f);
    }

    [Fact]
    public void A_tutorial_zone_slows_time_until_a_tap()
    {
        Playing();
        s.Run("enter TutorialZone");
        s.Wait(0.1f);
        Assert.True(Time.timeScale < 1);
        Assert.False(Obj("Finger").activeSelf);
        s.Wait(1);
        // Time eases down: it is below 1 after 0.1 s and reaches 0.03 by 1.1 s, when Finger
        // appears.
        Assert.Equal(0.03f, Time.timeScale, 3);
        Assert.True(Obj("Finger").activeSelf);
        // A tap must both hide Finger and clear the player's tutorial flag.
        s.Tap();
        Assert.False(Obj("Finger").activeSelf);
        Assert.False(Get<Player>().tutorial);
    }

    [Fact]
    public void A_cannon_fires_once_and_its_bullet_explodes_on_the_track()
    {
        Playing();
        s.Run("enter Shooter");
        s.Run("enter Shooter");
        s.Wait(0.2f);
        var bullets = Engine.Objects.Where(o => o.name == "Bullet(Clone)").ToList();
        // Two enter events must give one bullet, so the cannon fires only once.
        Assert.Single(bullets);
        Assert.True(Obj("Flash").activeSelf);
        // The collision is delivered by SendMessage because the Physics stub does not simulate
        // contacts.
        bullets[0].SendMessage("OnCollisionEnter", new Collision(Obj("HelixPiece")));
        s.Wait(0.1f);
        Assert.Null(Obj("Bullet(Clone)"));
        Assert.NotNull(Obj("Explosion(Clone)"));
    }

    [Fact]
    public void Scene_pieces_turn_follow_and_play()
    {
        Playing();
        s.Wait(0.5f);
        var ball = Obj("Player").transform.position;
        Assert.Equal(ball, Get<Trailor>().transform.position);
        Assert.Equal(ball.y, Obj("PlayerJoint").transform.position.y, 3);
        Assert.Equal(44, Obj("Ring").transform.childCount);
        Assert.NotEqual(0, Obj("Roller").transform.eulerAngles.y);
        Assert.NotEqual(0, Obj("Cube").transform.eulerAngles.y);
        Assert.Equal(5, Obj("Label").GetComponent<MeshRenderer>().sortingOrder);
        var explosion = (GameObject)Object.Instantiate(GameManager.Instance.explosion);
        // The explosion material's alpha must be 1 plus the alpha of the player material's
        // _BackTopColor; e.g. 0.5 gives 1.5.
        Assert.Equal(1 + GameManager.Instance.PlayerMat.GetColor("_BackTopColor").a, explosion.GetComponent<DeathExplode>().explosionMat.color.a);
        s.Run("enter Trap");
        Assert.True(Obj("Trap").GetComponent<Animation>().isPlaying);
        var effect = Get<Gifts>().CoinsGiftEffect;
        effect.SetActive(true);
        s.Wait(3);
        // Once activated, the coins gift effect must hide itself within 3 s.
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void A_button_dims_while_pressed_and_restores_on_release_anywhere()
    {
        Menu();
        var sprite = Obj("HelpSprite").GetComponent<SpriteRenderer>();
        Input.Set(true, true, false, Camera.main.WorldToScreenPoint(Obj("Help").transform.position));
        // A press at Help's screen point dims its sprite to 0.75 within one frame.
        Engine.Frame(Session.FrameTime);
        Assert.Equal(0.75f, sprite.color.a);
        Input.Set(false, false, true, Vector3.zero);
        // A release at (0, 0), away from the button, must restore alpha 1 without opening
        // HelpPopUp.
        Engine.Frame(Session.FrameTime);
        Assert.Equal(1, sprite.color.a);
        Assert.False(Obj("HelpPopUp").activeSelf);
    }

    [Fact]
    public void The_promotion_is_shown_once_a_session()
    {
        // A fresh writer keeps only this test's output. Two requests must yield one showPromotion
        // line.
        Engine.Out = new System.IO.StringWriter();
        TelbetorPromo.RequestTelbetorPromo();
        TelbetorPromo.RequestTelbetorPromo();
        Assert.Single(Engine.Out.ToString().Split('\n'), l => l == "android com.telbetor.promotion.Unity3d.Unity3dHelper.showPromotion()");
    }

    [Fact]
    public void The_share_callback_logs_its_status()
    {
        Start();
        var example = new GameObject("Share").AddComponent<Example>();
        example.CallbackTwitter("Done");
        example.CallbackTwitter("Cancelled");
        // The status is logged upper-cased: "Done" gives DONE.
        Assert.Contains("log Twitter post result : DONE", Log);
        Assert.Contains("log Twitter post result : CANCELLED", Log);
    }
}
