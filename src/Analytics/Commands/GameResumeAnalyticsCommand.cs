/*
 * Logs a game resumed event under gameplay, with the current score at resume as Value.
 */
using CalsaLio.Score;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class GameResumeAnalyticsCommand : AnalyticsCommand
    {
        [Inject] private IScoreModel score;

        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Gameplay.GAME_RESUMED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score.CurrentScore));
        }
    }
}
