/*
 * Contracts for counters and times kept over the app's lifetime and for one session.
 */
namespace CalsaLio.Statistics.API {
    public interface ILifetimeStatistics {
        int GamesPlayed { get; set; }

        int SessionsCount { get; set; }

        float LastAdTime { get; set; }
    }

    public interface ISessionStatistics {
        float LastGameStartTime { get; set; }

        float LastGameDuration { get; set; }

        float LastInterstitialAdTime { get; set; }
    }
}
