/*
 * Logs a game exited event under gameplay when the restart button is clicked, with the current
 * score as Value.
 */
using CalsaLio.GameplayUI.BottomMenu;
using CalsaLio.Score;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class RestartAnalyticsMediator : HButtonMediator<RestartButton>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private IScoreModel score;

        protected override void OnClick()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.GAME_EXITED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score.CurrentScore));
        }
    }
}
