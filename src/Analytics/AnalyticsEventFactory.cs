/*
 * Builds analytics events that are pre-filled with parameters shared by all events: sku, user ID
 * and its type, session count, avatar, nickname and online state.
 */
using CalsaLio.Analytics.Extensions;
using CalsaLio.Auth;
using CalsaLio.Config;
using CalsaLio.Database;
using CalsaLio.Profile;
using CalsaLio.Statistics.API;
using JetBrains.Annotations;

namespace CalsaLio.Analytics
{
    [UsedImplicitly]
    public class AnalyticsEventFactory
    {
        [Inject] protected IAuthService auth;
        [Inject] protected ILifetimeStatistics lifetimeStats;
        [Inject] protected IProfileModel profile;
        [Inject] protected IConfigService config;

        /// <summary>
        /// Values are read on each call, so an event reflects the login, profile and connection as
        /// they are when it is created. Callers then chain the category and value.
        /// </summary>
        public AnalyticsEvent CreateEvent(string eventName)
        {
            return AnalyticsEvent.Create(eventName)
                .Parameter("sku", config.GetConfig<AnalyticsConfig>().HBI.sku)
                .Parameter("id", auth.UserID)
                .Parameter("id_type", auth.GetUserIDType())
                .Parameter("sessions", lifetimeStats.SessionsCount)
                .Parameter("avatar_id", profile.Avatar)
                .Parameter("nickname", profile.Nickname)
                .Parameter("online", ConnectionMonitor.IsConnected);
        }
    }
}
