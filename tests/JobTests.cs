/*
 * Each test replays one job of the game through the scene that SceneTest builds. Time moves
 * forward with Scene.Wait, single PlayerLoop.Frame steps or Until. The tests then check UI
 * objects, pooled clone counts from Alive, and keys saved with ES2. Every test starts from the
 * launch in SceneTest's constructor, on an empty save folder. Tests that need a particular
 * challenge call SaveChallenge before Launch, because the saved values are read only when the
 * scene is rebuilt. Cops placed with Spawn are held still, so their positions and collisions come
 * from where they are put.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, in its order.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void LoadingFillsTheBarThenShowsTheMenuAndTheDailyBonus()
    {
        // The constructor's launch already ran 0.05 s, so the checks fall at 2.0 s (fill 0.3), 4.0
        // s (fill 0.8), 5.95 s (menu still hidden) and 6.0 s (fill 1, with the menu and daily
        // bonus shown).
        Scene.Wait(1.95f);
        Assert.Equal(0.3f, scene.loading.bar.fillAmount, 2);
        Scene.Wait(2);
        Assert.Equal(0.8f, scene.loading.bar.fillAmount, 2);
        Scene.Wait(1.95f);
        Assert.False(scene.menu.menuPanel.activeSelf);
        Scene.Wait(0.05f);
        Assert.Equal(1, scene.loading.bar.fillAmount);
        Assert.True(scene.menu.menuPanel.activeSelf && scene.dailyBonusPanel.activeSelf);
        Assert.False(scene.loading.gameObject.activeSelf);
    }

    [Fact]
    public void SettingsStartOnAndEachToggleIsKeptAcrossALaunch()
    {
        // Checks every setting one way. Each setting is saved as the existence of its ES2 key, so
        // on means the key is present and off means it is gone. Each setting is also mirrored in
        // buttons, audio, haptics and the joystick objects.
        void AssertSettings(bool on)
        {
            var menu = scene.menu;
            var speakers = scene.music.GetComponents<AudioSource>();
            foreach (var tag in new[] { "sound", "music", "haptic", "joystick" }) Assert.Equal(on, ES2.Exists(tag));
            // This check and the next together pin all three buttons to one state. When on, all
            // three must be shown; when off, all three must be hidden, with no mix allowed either
            // way.
            Assert.Equal(on, Shown(menu.soundBtn) && Shown(menu.musicBtn) && Shown(menu.hapticBtn));
            Assert.Equal(!on, !Shown(menu.soundBtn) && !Shown(menu.musicBtn) && !Shown(menu.hapticBtn));
            Assert.Equal(on ? 1 : 0, AudioListener.volume);
            // The first AudioSource is skipped because it plays button clicks and does not follow
            // the music toggle; the remaining sources do.
            Assert.All(speakers.Skip(1), s => Assert.Equal(on, s.enabled));
            Assert.Equal(on, scene.haptics.toggle);
            Assert.Equal(on, scene.player.usingJoystick);
            Assert.Equal(on, scene.joystick.enabled);
            Assert.Equal(on, menu.gameControlVisuals[1].activeSelf && !menu.gameControlVisuals[0].activeSelf);
            Assert.Equal(on, menu.controlBtn.transform.GetChild(1).GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Equal(on, scene.manager.joystickController.All(g => g.activeSelf));
            Assert.Equal(!on, menu.menuPanel.GetComponent<UnityEngine.UI.Image>().enabled);
        }

        AssertSettings(true);
        scene.menu.sound();
        scene.menu.music();
        scene.menu.haptic();
        scene.menu.control();
        AssertSettings(false);
        // A launch rebuilds the scene from the saved keys, so passing here shows the off state was
        // stored rather than only held in memory.
        Launch();
        AssertSettings(false);
        scene.menu.sound();
        scene.menu.music();
        scene.menu.haptic();
        scene.menu.control();
        // Only switching haptics back on is expected to pulse; the sound, music and control
        // toggles add no entry to the list.
        Assert.Equal(new[] { "light" }, scene.haptics.pulses);
        Launch();
        AssertSettings(true);
    }

    [Fact]
    public void ShowGameStartsTheRunWithAPulseAndTheSpawner()
    {
        scene.menu.showGame();
        Assert.False(scene.menu.menuPanel.activeSelf);
        Assert.True(scene.menu.gamePanel.activeSelf);
        Assert.Equal(new[] { "medium" }, scene.haptics.pulses);
        // Just after the start, one cop and three coins are out. The cop count then rises to two
        // within 1.1 s and to three by 3.1 s.
        Scene.Wait(0.1f);
        Assert.Equal(1, Alive("cop"));
        Assert.Equal(3, Alive("coin"));
        Scene.Wait(1);
        Assert.Equal(2, Alive("cop"));
        Scene.Wait(2);
        Assert.Equal(3, Alive("cop"));
        // The player's speed is left at its default, so it has driven past z = 20 in about 3.1 s.
        Assert.True(scene.player.transform.position.z > 20);
    }

    [Fact]
    public void TheJoystickTurnsTowardTheDragAndTouchTowardTheHeldSide()
    {
        // Speed 0 keeps the player in place, so only its heading changes.
        scene.player.speed = 0;
        scene.menu.showGame();
        // Joystick (the first launch's control): a drag to the left, on the right half of the screen.
        Input.held = true;
        // Thirty frames of 1/60 s move the held pointer from x = 900 to x = 320 in steps of 20: a
        // leftward drag of 580 pixels over half a second.
        for (int x = 900; x > 300; x -= 20)
        {
            Input.mousePosition = new Vector3(x, 900, 0);
            PlayerLoop.Frame(1 / 60f);
        }
        Scene.Wait(1);
        // A forward x below -0.7 means the heading points more than about 44 degrees to the left.
        Assert.True(scene.player.transform.forward.x < -0.7f);

        // After control(), the held pointer steers by screen side with no drag: x = 1000 turns
        // right and x = 100 turns left.
        scene.menu.control();
        Input.mousePosition = new Vector3(1000, 900, 0);
        Scene.Wait(1.5f);
        Assert.True(scene.player.transform.forward.x > 0.7f);
        Input.mousePosition = new Vector3(100, 900, 0);
        Scene.Wait(1.5f);
        Assert.True(scene.player.transform.forward.x < -0.7f);

        // Once the player moves, the camera must keep a fixed offset from it. Comparing the
        // ToString forms lets float differences below the printed precision pass.
        scene.player.speed = 8;
        Scene.Wait(1);
        var offset = scene.camera.position - scene.player.transform.position;
        Assert.Equal(new Vector3(0, 20, -12).ToString(), offset.ToString());
    }

    [Fact]
    public void CopsChaseHitEachOtherAndExplodeIntoScoreAndANewCop()
    {
        // Challenge type 0 with a target of 50 is saved before the launch, so each destroyed cop
        // counts toward it.
        SaveChallenge(0, 50, 0);
        Launch();
        // The chaser starts 20 units along +x. After 2.1 s it must face almost straight along -x,
        // back toward the origin.
        var chaser = Spawn<enemy>(0, new Vector3(20, 0, 0));
        // Both cops are placed on the same spot, so they collide at once. Within 0.05 s, a drops
        // from 5 to 4 health and shows its first damage mark, and it keeps losing health while the
        // two overlap.
        enemy a = Spawn<enemy>(0, new Vector3(0, 0, 30)), b = Spawn<enemy>(0, new Vector3(0, 0, 30));
        var marks = a.transform.GetChild(2);
        Scene.Wait(0.05f);
        Assert.Equal(4, a.health);
        Assert.True(marks.GetChild(0).gameObject.activeSelf);
        Scene.Wait(2.1f);
        Assert.True(chaser.transform.forward.x < -0.9f);
        Assert.Equal(2, a.health);
        Assert.False(marks.GetChild(0).gameObject.activeSelf);
        Assert.True(marks.GetChild(1).gameObject.activeSelf);
        // Both cops explode together: 10 score each gives 20, plus two progress steps and two
        // explosions, leaving only the chaser.
        Until(() => !a.gameObject.activeSelf, 2.1f);
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(20, scene.manager.score);
        Assert.Equal(2, Progress());
        Assert.Equal(2, Alive("explosion"));
        Assert.Equal(1, Alive("cop"));
        // Each destroyed cop is replaced within 0.5 s. The pooled object behind a reads 5 health
        // again, with its mark cleared.
        Scene.Wait(0.5f);
        Assert.Equal(3, Alive("cop"));
        Assert.Equal(5, a.health);
        Assert.False(marks.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ScoreStepsBringRadioAndMoreCopsAndCoinsComeEveryThreeSecondsToTheCap()
    {
        // Type 2 counts coins, as the pickup at the end shows. Health 1000 lets the player survive
        // any crash while the cops pile up.
        SaveChallenge(2, 10, 0);
        Launch();
        scene.player.speed = 0;
        scene.player.health = 1000;
        scene.menu.showGame();
        Scene.Wait(0.05f);
        // Setting the score directly crosses the thresholds: 46 plays radio4 or radio5, 171 plays
        // radio6, and 1001 raises the cop cap to 8, with swat, helicopter and tank counts of 3, 1
        // and 1.
        scene.manager.score = 46;
        Scene.Wait(0.05f);
        Assert.Contains(scene.spawner._speaker.lastPlayed.name, new[] { "radio4", "radio5" });
        scene.manager.score = 171;
        Scene.Wait(0.05f);
        Assert.Equal("radio6", scene.spawner._speaker.lastPlayed.name);
        scene.manager.score = 1001;
        Scene.Wait(0.6f);
        Assert.Equal(8, scene.spawner.maxCops);
        Assert.Equal(3, Alive("swat"));
        Assert.Equal(1, Alive("helicopter"));
        Assert.Equal(1, Alive("tank"));

        // Coins go from 3 to 4 within 2.5 s, then stop at 6 even after 12 more seconds.
        Assert.Equal(3, Alive("coin"));
        Scene.Wait(2.5f);
        Assert.Equal(4, Alive("coin"));
        Scene.Wait(12);
        Assert.Equal(6, Alive("coin"));

        // A coin spawned on the player is collected within one 0.05 s step. It is despawned, the
        // count is shown and saved, and the challenge counts it.
        var coin = PoolBoss.SpawnInPool(scene.spawner.coinPrefab, scene.player.transform.position, Quaternion.identity);
        Scene.Wait(0.05f);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal("1", scene.manager.coinText.text);
        Assert.Equal(1, ES2.Load<int>("coins"));
        Assert.Equal(1, Progress());
    }

    [Fact]
    public void TheTankFiresOneHomingMissileAtATimeAndTheNextAfterAHitOrATimeout()
    {
        // Spawning the tank also puts its missile in the pool, and Single() requires that missile
        // to be the only clone there.
        var tank = Spawn<tank>(3, new Vector3(10, 0, 30));
        var missile = PoolBoss.PoolItemInfoByName("missile").SpawnedClones.Single().GetComponent<missile>();
        tank.spawnMissile();
        Assert.Equal(1, Alive("missile"));
        // After hitting, the missile stays in the pool's spawned list and returns to the tank
        // instead of being despawned. The hit costs the player one health point, from 3 to 2.
        Until(() => scene.player.health == 2);
        Assert.Equal(1, Alive("explosion"));
        Assert.Equal(1, Alive("missile"));
        Assert.True((missile.transform.position - tank.transform.position).magnitude < 1);

        // Frozen far from the player, the missile must stay put through 4.5 s and be back at the
        // tank by 5.1 s. This timeout does no damage.
        missile.speed = 0;
        missile.transform.position = new Vector3(50, 0, 50);
        Scene.Wait(4.5f);
        Assert.Equal(50, missile.transform.position.x);
        Scene.Wait(0.6f);
        Assert.True((missile.transform.position - tank.transform.position).magnitude < 1);
        Assert.Equal(2, scene.player.health);
    }

    [Fact]
    public void TheHelicopterChasesWithItsSpotlightDownAndItsSoundFades()
    {
        // The helicopter starts 30 units along +x. Within 1 s it faces -x and has closed in past x
        // = 25.
        var heli = Spawn<helicopter>(2, new Vector3(30, 0, 0));
        var sound = heli.GetComponent<AudioSource>();
        Scene.Wait(1);
        Assert.True(heli.transform.forward.x < -0.9f);
        Assert.True(heli.transform.position.x < 25);
        // A pitch between 70 and 90 degrees points the spotlight nearly straight down. The volume
        // then falls from 1 to 0.05 by about 7.1 s.
        Assert.InRange(heli.spotLight.localEulerAngles.x, 70, 90);
        Assert.Equal(1, sound.volume);
        Scene.Wait(6.1f);
        Assert.Equal(0.05f, sound.volume);
    }

    [Fact]
    public void CopsInRangeFillTheFeverWhichPaysAndEndsWhenTheRangeEmpties()
    {
        // Type 4 counts fevers, with a target of 5; each fever adds one to progress.
        SaveChallenge(4, 5, 0);
        Launch();
        var speakers = scene.music.GetComponents<AudioSource>();
        // Two cops held 5 units away stay in range and fill the bar to about half in one second.
        Spawn<enemy>(0, new Vector3(5, 0, 0));
        Spawn<enemy>(0, new Vector3(5, 0, 0));
        Scene.Wait(1);
        Assert.Equal(2, scene.fever.carsInProximity.Count);
        Assert.InRange(scene.fever.barImage.fillAmount, 0.4f, 0.6f);
        Until(() => scene.fever.isFever);
        Assert.Equal(25, scene.manager.score);
        // During fever the third music source is silenced and the fourth is set to 0.08; after the
        // fever ends, the two swap back.
        Assert.Equal(0, speakers[2].volume);
        Assert.Equal(0.08f, speakers[3].volume);
        Assert.Equal("feverOn", scene.fever._speaker.lastPlayed.name);
        Assert.True(scene.fever.feverOverlay.activeSelf);
        Assert.Equal(1, Progress());
        // In the 0.6 s that follow, the bloom and grid colour change while score and progress stay
        // put, so the 25 is paid once, at the start of the fever.
        Scene.Wait(0.6f);
        Assert.Equal(1, scene.bloom.intensity);
        Assert.Equal(scene.fever.feverGridColor, scene.fever.gridMat.material.color);
        Assert.Equal(25, scene.manager.score);
        Assert.Equal(1, Progress());

        Until(() => scene.fever.carsInProximity.Count == 0);
        Assert.Equal(25 + 50 + 75, scene.manager.score);
        // The fever must end within 4 s of the range emptying, and the visuals need a further 0.6
        // s to settle.
        Until(() => !scene.fever.isFever, 4);
        Scene.Wait(0.6f);
        Assert.Equal(0.5f, scene.bloom.intensity);
        Assert.False(scene.fever.feverOverlay.activeSelf);
        Assert.Equal(0.08f, speakers[2].volume);
        Assert.Equal(0, speakers[3].volume);
        Assert.Equal(Color.black, scene.fever.gridMat.material.color);
    }

    [Fact]
    public void EachHitTakesOneHealthPointAndTheRunEndsAtZero()
    {
        // Type 6 progress grows with time in the run: just over two seconds after showGame it
        // reads 2.
        SaveChallenge(6, 100, 0);
        Launch();
        scene.player.speed = 0;
        scene.menu.showGame();
        Scene.Wait(2.05f);
        Assert.Equal(2, Progress());
        // A swat car placed on the player lands one hit within 0.05 s, taking health from 3 to 2.
        // Staying in place, it keeps hitting until health reaches 0.
        Spawn<enemy>(1, scene.player.transform.position);
        Scene.Wait(0.05f);
        Assert.Equal(2, scene.player.health);
        Until(() => scene.player.health == 0);
        Assert.False(scene.player.enabled || scene.spawner.enabled);
        Assert.True(scene.menu.gameoverPanel.activeSelf);
        // After game over, the player and spawner are off, so neither the coin count nor the
        // progress may change during the next 3.1 s.
        int coins = Alive("coin"), progress = Progress();
        Scene.Wait(3.1f);
        Assert.Equal(coins, Alive("coin"));
        Assert.Equal(progress, Progress());
    }

    [Fact]
    public void AFirstLaunchMakesALifetimeChallengeAndAWatchedAdSkipsItForTenCoins()
    {
        // The constructor launched on an empty save folder, so a challenge of type 0 to 4 was
        // created and saved together with the text it shows.
        Assert.InRange(ES2.Load<int>("challenge?tag=type"), 0, 4);
        Assert.Equal(scene.challenges.desc.text, ES2.Load<string>("challenge?tag=desc"));
        // Skipping pays 10 coins, moves on to challenge 2 and deletes the progress key, so the
        // next challenge starts fresh.
        scene.challenges.showRewardedAdForSkip();
        Assert.True(scene.challenges.challengeSkippedPopup.activeSelf && scene.challenges.fx.activeSelf);
        Assert.Equal("challengeDone", scene.manager._speaker.lastPlayed.name);
        Assert.Equal("10", scene.manager.coinText.text);
        Assert.Equal(2, ES2.Load<int>("challengeCount"));
        Assert.Equal("Challenge 2", scene.challenges.numberText.text);
        Assert.False(ES2.Exists("challenge?tag=progress"));
    }

    [Fact]
    public void TheStoreIsUnpaidHereAndAPaidPurchaseUnlocksIsKeptAndIsRestored()
    {
        // SceneTest creates the billing object without payment, so the first buy leaves everything
        // as it was.
        var products = NPSettings.Billing.Products;
        Assert.True(AdNetwork.bannerShown);
        scene.store.buy(0);
        Assert.True(scene.store.noAdBuyBtn.interactable);
        Assert.False(ES2.Exists("noads") || NPBinding.Billing.IsProductPurchased(products[0].ProductIdentifier));

        // With payment taken, buy(0) and buy(1) unlock no-ads and the premium pack. The button
        // greys to alpha 0.5, the banner hides, both keys are saved, and both product ids are
        // reported in order.
        NPBinding.Billing.takesPayment = true;
        scene.store.buy(0);
        scene.store.buy(1);
        Scene.Wait(0.05f);
        Assert.False(scene.store.noAdBuyBtn.interactable);
        Assert.Equal(0.5f, scene.store.noAdBuyBtn.image.color.a);
        Assert.False(AdNetwork.bannerShown);
        Assert.True(advert.instance.boughtNoAds);
        Assert.True(ES2.Exists("noads") && ES2.Exists("premiumPack"));
        Assert.Equal(products.Take(2).Select(p => p.ProductIdentifier), Custom_Tenjin.instance.purchases.TakeLast(2));

        // The third product is bought and its keys are then deleted, so after the relaunch only
        // the restore can bring back the locked state.
        scene.store.buy(2);
        ES2.Delete("noads");
        ES2.Delete("noadsPrem");
        Launch();
        Assert.True(scene.store._noAdBuyBtn.interactable);
        scene.store.RestoreCompletedTransactions();
        Assert.False(scene.store._noAdBuyBtn.interactable || scene.store.noAdBuyBtn.interactable);
        Assert.False(scene.store._noAdBuyBtn.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ES2.Exists("noads") && ES2.Exists("noadsPrem"));
        // A further launch keeps the restored state, because it is rebuilt from the saved keys.
        Launch();
        Assert.False(scene.store._noAdBuyBtn.interactable || scene.store.noAdBuyBtn.interactable || AdNetwork.bannerShown);
    }

    [Fact]
    public void MenuExtrasToggleSettingsAskForTheShopOpenLinksClickAndPressButtons()
    {
        // The shop and game links report only by writing to the console. The output is captured
        // here, and the original writer is put back even if a call throws.
        var console = new StringWriter();
        var output = Console.Out;
        Console.SetOut(console);
        try
        {
            scene.menu.openShop();
            scene.menu.gameLink(0);
            scene.menu.gameLink(1);
        }
        finally { Console.SetOut(output); }
        Assert.Contains("load scene 1", console.ToString());
        Assert.Contains("id=com.telbetor.bitcoin", console.ToString());
        Assert.Contains("id=com.telbetor.wave", console.ToString());

        scene.menu.showSettings();
        Assert.True(scene.menu.settingPanel.activeSelf);
        scene.menu.showSettings();
        Assert.False(scene.menu.settingPanel.activeSelf);

        var clicks = scene.music.GetComponents<AudioSource>()[0];
        scene.menu.btnSound(2);
        Assert.Same(scene.menu.btnSfx[2], clicks.lastPlayed);
        // btnSound(3) plays nothing new, so the last clip stays btnSfx[2].
        scene.menu.btnSound(3);
        Assert.Same(scene.menu.btnSfx[2], clicks.lastPlayed);

        var button = scene.menu.soundBtn;
        // Pressing scales a button to 0.85 and drops it 10 units; release and exit bring both
        // back.
        scene.menu.buttonScaleDown(button);
        Assert.Equal(0.85f, button.transform.localScale.x);
        scene.menu.buttonScaleUp(button);
        Assert.Equal(1, button.transform.localScale.x);
        var press = button.GetComponent<btn>();
        press.OnPointerDown(new PointerEventData());
        Assert.Equal(-10, button.transform.localPosition.y);
        press.OnPointerUp(new PointerEventData());
        press.OnPointerExit(new PointerEventData());
        Assert.Equal(0, button.transform.localPosition.y);
    }

    [Fact]
    public void OneMusicObjectPlaysAndPauseSilencesItUntilUnpauseWithMusicOn()
    {
        // The first source plays clicks and follows the listener volume; the others ignore the
        // listener volume and play their own clips.
        var speakers = scene.music.GetComponents<AudioSource>();
        Assert.False(speakers[0].ignoreListenerVolume);
        Assert.All(speakers.Skip(1), s => Assert.True(s.ignoreListenerVolume && s.lastPlayed == s.clip));
        // A second music object is removed, leaving the scene's own music as the instance.
        var second = new GameObject("secondMusic");
        second.AddComponent<bgmusic>();
        Scene.Wait(0.05f);
        Assert.Same(scene.music, bgmusic.instance);
        Assert.Null(GameObject.Find("secondMusic"));

        // Pause disables only the music sources. Unpause re-enables them only while music is on,
        // so after music() turns it off they stay off.
        scene.bridge.PauseGame("");
        Assert.All(speakers.Skip(1), s => Assert.False(s.enabled));
        Assert.True(speakers[0].enabled);
        scene.bridge.UnPauseGame("");
        Assert.All(speakers.Skip(1), s => Assert.True(s.enabled));
        scene.menu.music();
        scene.bridge.PauseGame("");
        scene.bridge.UnPauseGame("");
        Assert.All(speakers.Skip(1), s => Assert.False(s.enabled));
    }

    [Fact]
    public void EffectsChangeOverTimeAndSwitchThemselvesOff()
    {
        // After 0.3 s each effect has moved. The colour comes from the changer's list, the glow
        // sits at one end, and the road and tire textures have scrolled within set ranges.
        var changer = GameObject.Find("colourChanger");
        var overlay = GameObject.Find("overlay").GetComponent<growOverlay>();
        var glow = GameObject.Find("glow").GetComponent<glowTween>();
        var sprites = GameObject.Find("spriteAnimation").GetComponent<spriteAnimation>();
        var road = GameObject.Find("road").GetComponent<uvScroll>();
        var image = overlay.GetComponent<UnityEngine.UI.Image>();
        var cop = Spawn<enemy>(0, new Vector3(0, 0, 30));
        Scene.Wait(0.3f);
        Assert.Contains(changer.GetComponent<MeshRenderer>().material.color, changer.GetComponent<colocChanger>().colors);
        Assert.Equal(-100, glow.childGlow.localPosition.x);
        Assert.InRange(road.mr.material.mainTextureOffset.y, 0.15f, 0.2f);
        Assert.InRange(cop.tireTrails[0].material.mainTextureOffset.x, 0.25f, 0.35f);
        var sprite = sprites.img.sprite;
        Scene.Wait(0.1f);
        Assert.NotSame(sprite, sprites.img.sprite);
        Until(() => image.color.Equals(overlay.colors[0]), 1);
        Until(() => image.color.Equals(overlay.colors[1]), 1);
        Until(() => glow.childGlow.localPosition.x == 100, 4);

        // An explosion switches itself off between 0.9 s and 1.1 s after spawning.
        var explosion = PoolBoss.SpawnInPool(cop.explosionFx, Vector3.zero, Quaternion.identity);
        Scene.Wait(0.9f);
        Assert.True(explosion.gameObject.activeSelf);
        Scene.Wait(0.2f);
        Assert.False(explosion.gameObject.activeSelf);

        // The daily bonus panel comes up within 7 s together with the free gift. The mover then
        // switches itself off within 1.1 s, hiding the gift while keeping its three children.
        Until(() => scene.dailyBonusPanel.activeSelf, 7);
        Assert.True(scene.freeGift.activeSelf);
        Until(() => !scene.mover.gameObject.activeSelf, 1.1f);
        Assert.False(scene.freeGift.activeSelf);
        Assert.Equal(3, scene.mover.transform.childCount);
    }
}
