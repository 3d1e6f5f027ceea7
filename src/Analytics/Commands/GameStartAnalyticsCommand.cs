/*
 * Logs a game started event under gameplay with Value 1.
 */
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class GameStartAnalyticsCommand : AnalyticsCommand
    {
        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Gameplay.GAME_STARTED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(1));
        }
    }
}
