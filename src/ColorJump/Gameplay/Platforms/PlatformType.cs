/*
 * Lists the three kinds of platform, matching the still, vertical and horizontal settings of
 * GeneratorData.
 */
namespace ColorJump.Gameplay.Platforms {
    public enum PlatformType { Still, Vertical, Horizontal }
}
