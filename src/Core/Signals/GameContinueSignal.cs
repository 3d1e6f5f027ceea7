/*
 * Signal with no payload; CoreContext binds it to HApiContinueCommand only.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GameContinueSignal : HSignal
  {
  }
}
