/*
 * Records game timing and counts: a game's start time, its duration measured from that start, and
 * one more game played.
 */
using CalsaLio.Statistics.API;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Statistics.Commands {
    /// <summary>
    /// Game times are in scaled time, so a paused game does not count.
    /// </summary>
    public class UpdateLastGameStartTimeCommand : HCommand {
        [Inject] private ISessionStatistics session;

        public override void Execute() {
            session.LastGameStartTime = Time.time;
        }
    }

    public class UpdateLastGameDurationCommand : HCommand {
        [Inject] private ISessionStatistics session;

        public override void Execute() {
            // Needs the start command to have run first. A game started at 12.5 and ended at 70.0
            // gives a duration of 57.5.
            session.LastGameDuration = Time.time - session.LastGameStartTime;
        }
    }

    public class UpdateGamesPlayedCommand : HCommand {
        [Inject] private ILifetimeStatistics lifetime;

        public override void Execute() {
            lifetime.GamesPlayed++;
        }
    }
}
