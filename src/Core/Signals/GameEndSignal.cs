/*
 * Signal with no payload; it drives score, duration, games-played, bonus and analytics commands.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GameEndSignal : HSignal
  {
  }
}
