/*
 * Declares enums for the three axes, the six directions along them, and five editing modes.
 */
namespace enumerations
{
    public enum Axis
    {
        x,
        y,
        z
    }

    public enum Direction
    {
        left,
        right,
        down,
        up,
        backwards,
        forwards
    }

    public enum Mode
    {
        DRAW_MARKS,
        DRAW_LINES,
        PLACE_ELECTRODE,
        DELETE_SELECTING_ELECTRODE,
        CHANGE_PERCENTAGES
    }
}
