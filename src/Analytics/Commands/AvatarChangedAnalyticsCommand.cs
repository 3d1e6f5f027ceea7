/*
 * Logs an avatar changed event under menu, options and profile when the command runs.
 */
namespace CalsaLio.Analytics.Commands
{
    public class AvatarChangedAnalyticsCommand : AnalyticsCommand
    {
        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Menu.Options.Profile.AVATAR_CHANGED)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.OPTIONS)
                .ST3(AnalyticsCategory.Menu.Options.PROFILE));
        }
    }
}
