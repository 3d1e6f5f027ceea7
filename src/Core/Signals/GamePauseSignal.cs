/*
 * Signal with no payload; CoreContext maps it to pause and pause-analytics commands.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GamePauseSignal : HSignal
  {
  }
}
