/*
 * Boots the whole game and drives it with commands given to Type, then checks loaded scenes,
 * active objects, shown texts, saved player prefs and the analytics and log lines in the captured
 * output. Several tests call ResetEngine and Boot again, and their second half passes only if what
 * the first run saved is read back by the next one. Timings in the commands are in seconds and set
 * how far play goes before each check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Utils;
using ColorJump.CoreModules;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CalsaLio.Tests {
    /// <summary>
    /// One test a job of the game, each through the start's typed input.
    /// </summary>
    public class JobTests : GameTest {
        [Fact]
        public void StartLoadsEveryScenePastTheSplashAndCountsTheSession() {
            Boot();

            Assert.True(SceneManager.GetSceneByName("GameplayUI").isLoaded && SceneManager.GetSceneByName("Gameplay").isLoaded);
            Assert.Null(Active("SplashScreen"));
            Assert.Null(Active("LoadCalsaLio"));
            // Compares the two events' positions in the output, so what is checked is the order in
            // which they were logged.
            Assert.True(Output.IndexOf("event: launch {") < Output.IndexOf("event: launch_opened {"));
            // The second boot must find the first session's count and add one, giving 2, so the
            // count has to outlive ResetEngine.
            ResetEngine();
            Boot();
            Assert.Equal(2, PlayerPrefs.GetInt("CalsaLio.Statistics.sessionsCount"));
        }

        [Fact]
        public void ConsentAsksTheTermsThenTheAdsPolicyOnlyOnTheFirstStart() {
            Boot(false);
            // Declining the terms opens the GDPR window; closing it leads back to the terms, which
            // are then accepted before the ads policy is refused.
            Type("click TermsDecline");
            Assert.NotNull(Active("GDPRWindow"));
            Type("click GDPRWindowClose", "click TermsAccept", "click AdsPolicyNo", "wait 1");

            Assert.True(SceneManager.GetSceneByName("Core").isLoaded);
            // GetBool defaults to true here, so the check fails unless the refusal was actually
            // written as false.
            Assert.False(HPlayerPrefs.GetBool("CalsaLio.Privacy.AdsConsent", true));
            // The answers were saved, so the second start shows no terms window and reaches the
            // Gameplay scene.
            ResetEngine();
            Boot(false);
            Assert.Null(Active("TermsUpdateWindow"));
            Assert.True(SceneManager.GetSceneByName("Gameplay").isLoaded);
        }

        [Fact]
        public void ARoundScoresEachPlatformPassedAndTheCameraFollowsUp() {
            Boot();
            // After one tap, eight seconds of play must pass more than two platforms, lift the
            // camera above y = 5 and leave at least one Platform clone inactive.
            Type("tap", "wait 8");

            Assert.Contains("event: game_started {", Output);
            Assert.True(int.Parse(TextOf("CurrentScoreView")) > 2);
            Assert.True(Camera.main.transform.position.y > 5f);
            Assert.Contains(Engine.GameObjects, g => g.name == "Platform(Clone)" && !g.activeSelf);
        }

        [Fact]
        public void ALossOffersOneContinueThenEndsTheGame() {
            Boot();
            PlayAndFall();
            // After the fall the continue offer shows; taking it resumes play with the ball above
            // the bottom edge of the view, which ViewportToWorldPoint gives for the zero viewport
            // point.
            Assert.NotNull(Active("ContinueButton"));
            Type("click ContinueButton", "wait 2");
            Assert.NotNull(Active("PauseButton"));
            Assert.True(Active("Player").transform.position.y > Camera.main.ViewportToWorldPoint(Vector3.zero).y);

            // The drag and the wait must end in a second loss that offers no continue and ends the
            // game: one game counted and the final score stored as the best.
            Type("drag 3000", "wait 4");
            Assert.Null(Active("ContinueButton"));
            Assert.NotNull(Active("ReplayButton"));
            Assert.Equal(1, PlayerPrefs.GetInt("CalsaLio.Statistics.gamesPlayed"));
            Assert.Equal(HApi.GetBestScore(), ColorJump.CoreModules.Core.Score.CurrentScore);
        }

        [Fact]
        public void PauseStopsTheGameByButtonOrByLeavingTheApplication() {
            Boot();
            // Pause is tried through the button and then through the application pause and resume
            // commands; both must set the time scale to 0 and back to 1.
            Type("tap", "wait 1", "click PauseButton");
            Assert.Equal(0f, Time.timeScale);
            Type("click ResumeButton");
            Assert.Equal(1f, Time.timeScale);

            Type("pause");
            Assert.Equal(0f, Time.timeScale);
            Type("resume", "wait 0.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("event: game_paused {", Output);
            Assert.Contains("event: resume {", Output);
        }

        [Fact]
        public void ReplayReloadsTheGameWithScoreAndContinueReset() {
            Boot();
            PlayAndFall(3f);
            Type("click SkipContinueButton", "click ReplayButton", "wait 1");

            Assert.Equal("0", TextOf("CurrentScoreView"));
            // Two lines loading the Gameplay scene, one from the start and one from the replay,
            // show that the scene was loaded again.
            Assert.Equal(2, Output.Split('\n').Count(l => l.Contains("Loading scene Gameplay (")));
            // A continue offer after the replay shows that the one-continue limit was reset along
            // with the score.
            PlayAndFall();
            Assert.NotNull(Active("ContinueButton"));
        }

        [Fact]
        public void CurrencyBonusPaysCoinsAfterItsRewardedAd() {
            Boot();
            // Two games of six seconds each must earn the bonus, whose offered amount shows as 25.
            for (int game = 0; game < 2; game++) {
                Type("click ReplayButton");
                PlayAndFall(6f);
                Type("click SkipContinueButton");
            }
            Assert.Equal("25", TextOf("Amount"));
            Type("click CurrencyBonusButton", "wait 2");

            // Right after the ad the balance is already 25 while the reward window is still open;
            // twelve seconds later the window is gone and the coin_explode sound has played.
            Assert.Equal(25, HApi.GetSoftCurrency());
            Assert.NotNull(Active("CurrencyBonusWindow(Clone)"));
            Type("wait 12");
            Assert.Null(Active("CurrencyBonusWindow(Clone)"));
            Assert.Contains("plays coin_explode", Output);
        }

        [Fact]
        public void ShopUnlocksWithCoinsAndActivatesTheBallSkin() {
            Boot();
            Type("tap", "click PauseButton", "click CustomizationButton");
            // With no coins the second item stays locked, which logs preset_locked.
            Type("click CustomizationItemButton(Clone)#2");
            Assert.Contains("event: preset_locked {", Output);

            HApi.AddSoftCurrency(60);
            // With 60 coins the first click unlocks the item and the second one activates it; the
            // balance left, 10, means the item cost 50, and the ball's sprite takes the item's id
            // as its name.
            Type("click CustomizationItemButton(Clone)#2", "click CustomizationItemButton(Clone)#2");
            Assert.Equal("10", TextOf("SoftCurrencyView"));
            Assert.Equal("red", HApi.GetActiveCustomizationItemID("ball"));
            Assert.Equal("red", Active("Player").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void RetentionGiftCountsDownThenUnlocksItsItem() {
            Boot();
            // Right after the start the timer shows 00:00:59, so the first gift is one minute
            // away.
            Assert.Equal("00:00:59", TextOf("RetentionBonusTimerView"));
            Type("wait 60", "tap", "click PauseButton", "click CustomizationButton", "click RetentionBonusButton");

            Assert.NotNull(Active("RetentionBonusWindow(Clone)"));
            Assert.Contains("event: gift_claimed {", Output);
            // After the claim the timer restarts; only its hh:mm:ss length is checked, not its
            // exact seconds.
            Assert.Equal("01:00:00".Length, TextOf("RetentionBonusTimerView").Length);
            // The gift already unlocked the second item, so one click activates it without coins.
            Type("click CustomizationItemButton(Clone)#2");
            Assert.Equal("red", HApi.GetActiveCustomizationItemID("ball"));
        }

        [Fact]
        public void LeaderboardListsTopPlayersAndTakesNicknameAndAvatar() {
            // Both runs in this test point at the same database file, which is how the second
            // device sees the first player's entry.
            Environment.SetEnvironmentVariable("FIREBASE_DATABASE_PATH", Path.Combine(Application.persistentDataPath, "database.json"));
            Boot();
            PlayAndFall(4f);
            Type("click SkipContinueButton", "click LeaderboardButton", "type NicknameView Ada", "click AvatarsWindowButton", "click ChooseAvatarButton(Clone)#3", "wait 1");

            // The row for this player must show the same text as the best score view.
            Assert.Equal(TextOf("BestScoreView"), TextOf("Score"));
            Assert.Equal("Ada", TextOf("Nickname"));
            Assert.Equal("avatar_2", Active("Avatar").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Contains("event: avatar_change {", Output);

            // A second player, on another device, with a lower score.
            ResetEngine();
            NewDevice();
            Boot();
            PlayAndFall();
            Type("click SkipContinueButton", "click LeaderboardButton", "wait 1");
            // Two rows with the first player's nickname first and the higher score on top show
            // that the list is sorted by score, highest first.
            string[] nicknames = Texts("Nickname"), scores = Texts("Score");
            Assert.Equal(2, nicknames.Length);
            Assert.Equal("Ada", nicknames[0]);
            Assert.True(int.Parse(scores[0]) > int.Parse(scores[1]));
        }

        [Fact]
        public void SettingsSwitchTheMixerAndStoreTheAdsConsent() {
            Boot();
            // Turning music off leaves only sound effects, so the mixer takes the SfxOnly
            // snapshot, and the about button must open an https link.
            Type("tap", "click PauseButton", "click SettingsButton", "click MusicToggle", "click AdsConsentToggle", "click AboutButton");

            Assert.Contains("[Audio] Mixer snapshot SfxOnly", Output);
            Assert.False(HPlayerPrefs.GetBool("CalsaLio.Audio.MusicEnabled", true));
            Assert.False(HPlayerPrefs.GetBool("CalsaLio.Privacy.AdsConsent", true));
            Assert.Contains("[Application] OpenURL https://", Output);
            Assert.Contains("event: about_clicked {", Output);

            // The saved settings reach the mixer at the next start, before the music plays.
            ResetEngine();
            // Only the second start's output is searched; InRange with the music line's index as
            // upper bound requires the snapshot line to come first, and a missing music line gives
            // -1, which fails the range as well.
            int start = Output.Length;
            Boot();
            string second = Output.Substring(start);
            Assert.InRange(second.IndexOf("[Audio] Mixer snapshot SfxOnly"), 0, second.IndexOf("[Audio] Music plays"));
        }

        [Fact]
        public void QuitWindowClosesOrQuits() {
            Boot();
            // Escape opens the quit window; closing it logs game_exit_no and requests no quit,
            // while the next window's quit button must request it.
            Type("key Escape", "click CloseWindowButton", "wait 1");
            Assert.Contains("event: game_exit_no {", Output);
            Assert.False(Engine.QuitRequested);

            Type("key Escape", "click CloseApplicationButton");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void AShownAdMutesMusicStopsTheContinueTimerAndShowsTheLoader() {
            Boot();
            PlayAndFall();
            Type("click ContinueButton");
            // The Seconds text read here is compared after half a second; if it has not changed,
            // the continue countdown stood still while the ad was showing.
            string seconds = TextOf("Seconds");
            Assert.NotNull(Active("AsyncLoaderWindow(Clone)"));
            Assert.False(HApiAudioMusicOn());
            Type("wait 0.5");
            Assert.Equal(seconds, TextOf("Seconds"));

            // Two seconds later the ad is over: music is on again, the loader is hidden and the
            // time of the last ad is stored as a positive value.
            Type("wait 2");
            Assert.True(HApiAudioMusicOn());
            Assert.Null(Active("AsyncLoaderWindow(Clone)"));
            Assert.True(PlayerPrefs.GetFloat("CalsaLio.Statistics.lastAdTime") > 0f);
        }

        /// <summary>
        /// Reads MusicEnabled from the audio settings model that Get returns, rather than from
        /// saved prefs.
        /// </summary>
        private static bool HApiAudioMusicOn() => Get<Audio.API.IAudioSettingsModel>().MusicEnabled;

        [Fact]
        public void AnalyticsEventsCarryTheCommonFields() {
            Boot();
            string launch = Output.Split('\n').First(l => l.Contains("event: launch_opened {"));

            // Each field is matched as a key=value substring of the launch_opened line; sessions=1
            // holds only on a first start.
            foreach (string field in new[] { "sku=colorjump_android", "id_type=online", "sessions=1", "avatar_id=0", "nickname=Player", "online=True" }) {
                Assert.Contains(field, launch);
            }
        }

        [Fact]
        public void GameCodeApiReachesTheModels() {
            Boot();
            HApi.SetCustomSave(new SaveProbe { level = 3 });
            HApi.AddSoftCurrency(10);

            // 11 coins cannot be taken from a balance of 10, and the failed attempt must leave the
            // balance whole, so taking 10 afterwards leaves 0.
            Assert.Equal(3, HApi.GetCustomSave<SaveProbe>().level);
            Assert.False(HApi.TryRemoveSoftCurrency(11));
            Assert.True(HApi.TryRemoveSoftCurrency(10));
            Assert.Equal(0, HApi.GetSoftCurrency());
            Assert.NotNull(HApi.GetConfig<Economy.EconomyConfig>());
            Assert.NotNull(HApi.DevPanel);
        }

        /// <summary>
        /// A plain class with one public field, stored and read back through the custom save API.
        /// </summary>
        public class SaveProbe {
            public int level;
        }

        [Fact]
        public void AudioPlaysTypedSfxAndLoopingMusic() {
            Boot();
            Type("tap", "click PauseButton");

            Assert.Contains("plays click", Output);
            Assert.Contains("[Audio] Music plays music", Output);
            // The object named Music must hold a looping AudioSource.
            Assert.True(Engine.GameObjects.First(g => g.name == "Music").GetComponent<AudioSource>().loop);
        }

        [Fact]
        public void DevPanelOpensAfterFiveQuickClicks() {
            Boot();
            // Four clicks are one short of the five that open the panel.
            Type("click DevPanelActivator", "click DevPanelActivator", "click DevPanelActivator", "click DevPanelActivator");
            Assert.Null(Active("DevButtons(Clone)"));
            // The fifth click opens it; the dev buttons then add 50 coins and raise the time scale
            // by 0.1, to 1.1.
            Type("click DevPanelActivator", "click Add soft currency", "click Time scale +", "click Log configs");

            Assert.Equal(50, HApi.GetSoftCurrency());
            Assert.Equal(1.1f, Time.timeScale, 3);
            Assert.Equal("2026-12-14", TextOf("BuildDate"));
            Assert.StartsWith("Last fetch: ", TextOf("LastFetch"));
        }

        [Fact]
        public void KeyKWritesTheFourScreenshots() {
            Boot();
            Type("key K");

            // Key K must write one PNG for each of the four device types, named
            // Screen_<type>_01.png in the output.
            foreach (string type in new[] { "iPhone", "iPad", "iPhoneX", "GP" }) {
                Assert.Contains("Screen_" + type + "_01.png", Output);
            }
        }

        [Fact]
        public void RemoteConfigOverwritesItsConfigKeepsItsTimeAndSignalsTheChange() {
            string remote = Path.Combine(Application.persistentDataPath, "remote.json");
            // The remote file maps the config's name to a JSON string, escaped twice, that sets 5
            // points per platform.
            File.WriteAllText(remote, "{ \"DifficultyConfig\": \"{ \\\"scoring\\\": { \\\"pointsPerPlatform\\\": 5 } }\" }");
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG_PATH", remote);
            bool changed = false;
            Boot();
            Type("tap", "wait 4");
            // Each PlatformPass sound marks a scored platform, so with 5 points each the score
            // must be five times their count; 3 passes would give 15.
            int passed = Regex.Matches(Output, "SFX plays PlatformPass").Count;
            Assert.NotEqual(0, passed);
            Assert.Equal(5 * passed, int.Parse(TextOf("CurrentScoreView")));
            Assert.NotEqual("never", FirebaseRemoteConfigService.LastFetchTime);
            // The listener is added after the boot so only this manual fetch counts; even with no
            // configs it must raise the change signal within one Engine.Step.
            Get<OnConfigChangeSignal>().AddListener(() => changed = true);
            Get<IRemoteConfigService>().Fetch(new AbstractConfig[0]);
            Engine.Step();
            Assert.True(changed);
        }
    }
}
