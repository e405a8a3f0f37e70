using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// None = 0. The Cover directions run 1 to 8 clockwise starting at Up, and the Push directions run
/// 9 to 12 in the same order without diagonals.
/// </summary>
internal enum TransitionEffect
{
    /// <summary>
    /// Specifies that a presentation will appear with out a formal transition.
    /// </summary>
    None = 0x00,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide covers the old slide.
    /// </summary>
    CoverUp = 0x01,

    /// <summary>
    /// Each diagonal Cover value sits between its neighbours, e.g. CoverRightUp = 2 between CoverUp
    /// = 1 and CoverRight = 3.
    /// </summary>
    CoverRightUp = 0x02,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide covers the old slide to the right.
    /// </summary>
    CoverRight = 0x03,

    CoverRightDown = 0x04,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide covers the old slide moving downwards.
    /// </summary>
    CoverDown = 0x05,

    CoverLeftDown = 0x06,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide covers the old slide to the left.
    /// </summary>
    CoverLeft = 0x07,

    CoverLeftUp = 0x08,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide pushes the old slide up.
    /// </summary>
    PushUp = 0x09,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide pushes the old slide to the right.
    /// </summary>
    PushRight = 0x0A,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide pushes the old slide down.
    /// </summary>
    PushDown = 0x0B,

    /// <summary>
    /// Specifies that a presentation will appear such that the new slide pushes the old slide to the left.
    /// </summary>
    PushLeft = 0x0C
}
