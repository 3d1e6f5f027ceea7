/*
 * Signal that carries the new current score as an int.
 */
using CalsaLio.Strange;

namespace CalsaLio.Score.Model.Signals {
    public class OnCurrentScoreChangeSignal : HSignal<int> { }
}
