/*
 * Signal with no payload; it reloads gameplay, resets score and timer, and tries an ad.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GameRestartSignal : HSignal
  {
  }
}
