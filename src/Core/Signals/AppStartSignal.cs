/*
 * Signal with no payload; CoreContext maps it to once-only startup commands.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class AppStartSignal : HSignal
  {
  }
}
