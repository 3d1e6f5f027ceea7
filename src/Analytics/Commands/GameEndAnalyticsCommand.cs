/*
 * Logs a game finished event under gameplay, with the current score as Value.
 */
using CalsaLio.Score;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class GameEndAnalyticsCommand : AnalyticsCommand
    {
        [Inject] private IScoreModel score;

        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Gameplay.GAME_FINISHED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score.CurrentScore));
        }
    }
}
