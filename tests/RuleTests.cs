/*
 * Checks single rules of the booted game, by calling its models directly or through typed
 * commands, then reads active objects, saved values and the analytics lines in the output. Many
 * assertions use exact counts, timings and prices, so they pin the numbers the game is configured
 * with. The pool test alone runs without booting.
 */
using System.Linq;
using CalsaLio.Ads;
using CalsaLio.Ads.Data;
using CalsaLio.API;
using CalsaLio.AsyncLoader;
using CalsaLio.Economy.RetentionBonus;
using CalsaLio.Score;
using ColorJump.Gameplay.Platforms;
using ColorJump.Gameplay.Player;
using UnityEngine;
using Xunit;

namespace CalsaLio.Tests {
    /// <summary>
    /// The rules the jobs rest on, part by part.
    /// </summary>
    public class RuleTests : GameTest {
        /// <summary>
        /// The loader counts as shown while its window clone is active.
        /// </summary>
        private static bool LoaderShown => Active("AsyncLoaderWindow(Clone)") != null;

        [Fact]
        public void AsyncLoaderHidesOnTheLastHideOrAfterThreeSeconds() {
            Boot();
            IAsyncLoaderModel loader = Get<IAsyncLoaderModel>();
            // Two shows need two hides: after one hide the loader is still up, and after the
            // second it is gone.
            loader.TryShow();
            loader.TryShow();
            loader.TryHide();
            Type("wait 0.5");
            Assert.True(LoaderShown);
            loader.TryHide();
            Type("wait 0.5");
            Assert.False(LoaderShown);

            // A hide with nothing shown is not counted, because one later show still displays the
            // loader; that show then ends by itself between 2.5 and 3.5 seconds, in line with the
            // three-second limit.
            loader.TryHide();
            loader.TryShow();
            Type("wait 2.5");
            Assert.True(LoaderShown);
            Type("wait 1");
            Assert.False(LoaderShown);
        }

        [Fact]
        public void DevPanelNeedsFiveClicksWithinTwoSeconds() {
            Boot();
            // Clicks at 0, 0.6, 1.2, 1.8 and 2.4 seconds span 2.4 seconds from the first to the
            // fifth, more than two, so the panel stays closed.
            for (int i = 0; i < 5; i++) {
                Type("click DevPanelActivator", "wait 0.6");
            }
            Assert.Null(Active("DevButtons(Clone)"));
            // These three clicks come at 3.0 seconds, so the last five clicks fall at 1.8, 2.4,
            // 3.0, 3.0 and 3.0, a span of 1.2 seconds, which opens the panel.
            Type("click DevPanelActivator", "click DevPanelActivator", "click DevPanelActivator");
            Assert.NotNull(Active("DevButtons(Clone)"));
        }

        [Fact]
        public void RewardedPlacementsShareOneUnitAndReportTheAskedPlacement() {
            Boot();
            IAdsModel ads = Get<IAdsModel>();
            AdResultData result = null;
            Get<Ads.Signals.OnAdCompleteSignal>().AddListener(r => result = r);
            // Both placements are ready at first; while the Continue ad shows, Currency is not
            // ready because they share one unit, and once the ad ends the result names Continue
            // and the unit is ready again.
            Assert.True(ads.IsAdReady(AdPlacement.Currency) && ads.IsAdReady(AdPlacement.Continue));

            Assert.True(ads.TryShowAd(AdPlacement.Continue));
            Assert.False(ads.IsAdReady(AdPlacement.Currency));
            Type("wait 2");
            Assert.Equal(AdPlacement.Continue, result.placement);
            Assert.True(ads.IsAdReady(AdPlacement.Currency));
        }

        [Fact]
        public void InterstitialsWaitThirtySecondsAfterTheLastAd() {
            Boot();
            // Of two losses in quick succession only the first shows the death interstitial, and
            // the restart one is skipped because it comes within 30 seconds of the last ad.
            PlayAndFall();
            Type("click SkipContinueButton", "wait 2", "click ReplayButton");
            PlayAndFall();
            Type("click SkipContinueButton");
            Assert.Equal(1, Output.Split('\n').Count(l => l.Contains("Showing interstitial ad unit-death")));
            Assert.DoesNotContain("unit-restart", Output);

            // After 30 seconds the replay's interstitial is allowed.
            Type("wait 30", "click ReplayButton");
            Assert.Contains("Showing interstitial ad unit-restart", Output);
        }

        [Fact]
        public void UserIdTypeIsOfflineUntilSignedIn() {
            Boot();
            // The launch event comes before sign-in and launch_opened after it, so the id type
            // changes from offline to online between the two.
            string launch = Output.Split('\n').First(l => l.Contains("event: launch {"));

            Assert.Contains("id_type=offline", launch);
            Assert.Contains("id_type=online", Output.Split('\n').First(l => l.Contains("event: launch_opened {")));
        }

        [Fact]
        public void CurrencyBonusNeedsLongEnoughGames() {
            Boot();
            // Two games of half a second each, against the six-second games in the job test, are
            // too short to offer the currency bonus.
            for (int game = 0; game < 2; game++) {
                Type("click ReplayButton");
                PlayAndFall(0.5f);
                Type("click SkipContinueButton");
            }
            Assert.Null(Active("CurrencyBonusButton"));
        }

        [Fact]
        public void HighScoreMilestonesAreLoggedOnce() {
            Boot();
            // Each milestone fires once even though the best score passes 25 again after being set
            // back to 0; 60 passes 25 and 50 but not 75.
            IScoreModel score = Get<IScoreModel>();
            score.BestScore = 30;
            score.BestScore = 0;
            score.BestScore = 60;

            Assert.Equal(1, Output.Split('\n').Count(l => l.Contains("event: hscore_25 {")));
            Assert.Equal(1, Output.Split('\n').Count(l => l.Contains("event: hscore_50 {")));
            Assert.DoesNotContain("hscore_75", Output);
        }

        [Fact]
        public void RetentionGiftsAreWorthTheirItemPriceThenTheirCoins() {
            Boot();
            IRetentionBonusModel gift = Get<IRetentionBonusModel>();
            // The first gift is the red item, logged at its price of 50; the second is logged at
            // 40, which is then the whole balance, so it was paid out as coins.
            Type("wait 60");
            gift.Collect();
            Type("wait 60");
            gift.Collect();

            string[] claims = Output.Split('\n').Where(l => l.Contains("event: gift_claimed {")).ToArray();
            Assert.Contains("item_id=red", claims[0]);
            Assert.Contains("item_value=50", claims[0]);
            Assert.Contains("item_value=40", claims[1]);
            Assert.Equal(40, HApi.GetSoftCurrency());
        }

        [Fact]
        public void BottomMenuButtonsTellTheMenuStateTheyAreClickedIn() {
            Boot();
            // Settings is opened once from the pause menu and once after a game end, and each
            // options_clicked event must name that state in st3.
            Type("tap", "click PauseButton", "click SettingsButton", "click CloseWindowButton", "wait 1", "click ResumeButton");
            PlayAndFall();
            Type("click SkipContinueButton", "click SettingsButton");

            string[] clicks = Output.Split('\n').Where(l => l.Contains("event: options_clicked {")).ToArray();
            Assert.Contains("st3=pause", clicks[0]);
            Assert.Contains("st3=game_end", clicks[1]);
        }

        [Fact]
        public void ContinueOfferEndsTheGameWhenItsTimeRunsOut() {
            Boot();
            PlayAndFall();
            // Five seconds without an answer must run the continue timer out, finish the game and
            // show the replay button.
            Type("wait 5");

            Assert.Contains("event: continue_time_end {", Output);
            Assert.Contains("event: game_finished {", Output);
            Assert.NotNull(Active("ReplayButton"));
        }

        [Fact]
        public void PoolReusesDespawnedObjectsByCloneName() {
            // The pool matches objects by clone name, so the despawned object is reused until it
            // is renamed, after which Spawn makes a new one.
            ColorJump.ObjectPool.ObjectPool pool = new GameObject("Pool").AddComponent<ColorJump.ObjectPool.ObjectPool>();
            GameObject prefab = Engine.Prefab("Thing", p => { });
            GameObject first = pool.Spawn<GameObject>(prefab);
            pool.Despawn(first);

            Assert.Same(first, pool.Spawn<GameObject>(prefab));
            first.name = "Renamed";
            pool.Despawn(first);
            Assert.NotSame(first, pool.Spawn<GameObject>(prefab));
        }

        [Fact]
        public void PlatformsScoreOnTheFirstBounceOnlyAndBonusColoursScoreMore() {
            Boot();
            // After 1.5 seconds of play the next platform is the lowest active one above the ball.
            Type("tap", "wait 1.5");
            float ball = ColorJump.CoreModules.Core.Player.transform.position.y;
            Platform next = Engine.GameObjects.Select(g => g.GetComponent<Platform>()).Where(p => p != null && p.gameObject.activeSelf)
                .Where(p => p.transform.position.y > ball).OrderBy(p => p.transform.position.y).First();
            int before = ColorJump.CoreModules.Core.Score.CurrentScore;

            next.SetUp(new ColorJump.Gameplay.ColorData.ColorSet());
            Engine.CallMessage(next, "Bounce");
            Engine.CallMessage(next, "Bounce");
            // The two bounces add 3 in total, so the second adds nothing and the first earns 3
            // with the fresh ColorSet given above.
            Assert.Equal(before + 3, ColorJump.CoreModules.Core.Score.CurrentScore);
        }

        [Fact]
        public void BallMovesWithinTheViewAndItsSpeedStaysInBounds() {
            Boot();
            Player player = ColorJump.CoreModules.Core.Player;
            Rigidbody2D body = player.GetComponent<Rigidbody2D>();
            // A move far past the edge is clamped to half a unit inside the right bound.
            player.MoveXPositionBy(100f);
            Assert.Equal(ColorJump.Utilities.BoundsCalculator.GetBoundsRange().Max - 0.5f, player.transform.position.x, 3);

            // A hundred speed-ups leave the gravity scale between 2.5 and 2.55, and a hundred
            // slow-downs bring it back to 1, so both ends are capped.
            for (int i = 0; i < 100; i++) {
                player.IncreaseSpeed();
            }
            Assert.InRange(body.gravityScale, 2.5f, 2.55f);
            for (int i = 0; i < 100; i++) {
                player.DecreaseSpeed();
            }
            Assert.Equal(1f, body.gravityScale, 3);
        }
    }
}
