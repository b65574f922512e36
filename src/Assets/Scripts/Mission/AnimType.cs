/*
 * Names five kinds of tween animation: move, punch rotate, rotate, jump and fade.
 */
namespace Takeout2
{
    public enum AnimType
    {
        Move,
        PunchRotate,
        Rotate,
        Jump,
        Fade,
    }
}
