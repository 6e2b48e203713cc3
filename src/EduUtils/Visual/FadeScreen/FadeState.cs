/*
 * Whether a fade screen is visible, invisible, or currently between the two.
 */
namespace EduUtils.Visual.FadeScreen
{
    public enum FadeState
    {
        VISIBLE = 0,
        INVISIBLE = 1,
        IN_TRANSITION = 2,
    }
}
