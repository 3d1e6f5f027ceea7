/*
 * Signal with no payload; CoreContext maps it to resume and resume-analytics commands.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GameResumeSignal : HSignal
  {
  }
}
