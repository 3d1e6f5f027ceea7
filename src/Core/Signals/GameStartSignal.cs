/*
 * Signal with no payload; it records the start time and sends start analytics.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GameStartSignal : HSignal
  {
  }
}
