/*
 * Signal with no payload; CoreContext maps it to duration, lost-game and death-ad commands.
 */
using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
  public class GameLostSignal : HSignal
  {
  }
}
