/*
 * Ties the gameplay UI context type to a scene object, with no members of its own.
 */
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI {
    public class GameplayUIContextView : HContextView<GameplayUIContext> { }
}
