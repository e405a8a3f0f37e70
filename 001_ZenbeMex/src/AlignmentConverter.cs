/// <summary>
/// Converts between integer codes and the ZenbeMex.Drawing position and alignment enums using four
/// BidirectionalMap tables that the static constructor fills with Link pairs. The position methods
/// and the two Value methods look up a code with Forward. The Code methods cast an enum to int and
/// look it up with Backward. The position and Code methods pass an extra argument that differs per
/// table and direction; the Value methods pass none. Nothing writes the tables after the static
/// constructor, so these pairs are the whole mapping.
/// </summary>
internal static class AlignmentConverter
{
    private static readonly BidirectionalMap horizontalPositions;
    private static readonly BidirectionalMap verticalPositions;
    private static readonly BidirectionalMap horizontalAlignments;
    private static readonly BidirectionalMap verticalAlignments;

    static AlignmentConverter()
    {
        AlignmentConverter.horizontalPositions = new BidirectionalMap();
        AlignmentConverter.verticalPositions = new BidirectionalMap();
        AlignmentConverter.horizontalAlignments = new BidirectionalMap();
        AlignmentConverter.verticalAlignments = new BidirectionalMap();
        // Horizontal positions are rotated rather than matched: code 0 pairs with 2, 1 with 0 and
        // 2 with 1. In the vertical table below, each code pairs with itself.
        AlignmentConverter.horizontalPositions.Link(0, 2);
        AlignmentConverter.horizontalPositions.Link(1, 0);
        AlignmentConverter.horizontalPositions.Link(2, 1);
        AlignmentConverter.verticalPositions.Link(0, 0);
        AlignmentConverter.verticalPositions.Link(2, 2);
        AlignmentConverter.verticalPositions.Link(1, 1);
        // The left side of both alignment tables steps by -4. The horizontal table pairs -1 with 0
        // and 0 with 1 and stops at -16. The vertical table pairs 0 with -1 and runs to -20, so
        // the two tables cannot be swapped for each other.
        AlignmentConverter.horizontalAlignments.Link(-1, 0);
        AlignmentConverter.horizontalAlignments.Link(0, 1);
        AlignmentConverter.horizontalAlignments.Link(-4, 2);
        AlignmentConverter.horizontalAlignments.Link(-8, 3);
        AlignmentConverter.horizontalAlignments.Link(-12, 4);
        AlignmentConverter.horizontalAlignments.Link(-16, 5);
        AlignmentConverter.verticalAlignments.Link(-1, 0);
        AlignmentConverter.verticalAlignments.Link(0, -1);
        AlignmentConverter.verticalAlignments.Link(-4, 1);
        AlignmentConverter.verticalAlignments.Link(-8, 2);
        AlignmentConverter.verticalAlignments.Link(-12, 3);
        AlignmentConverter.verticalAlignments.Link(-16, 4);
        AlignmentConverter.verticalAlignments.Link(-20, 5);
    }

    internal static ZenbeMex.Drawing.RelativeHorizontalPosition ToRelativeHorizontalPosition(int code)
    {
        return (ZenbeMex.Drawing.RelativeHorizontalPosition)AlignmentConverter.horizontalPositions.Forward(code, 2);
    }

    internal static int ToHorizontalPositionCode(ZenbeMex.Drawing.RelativeHorizontalPosition position)
    {
        return AlignmentConverter.horizontalPositions.Backward((int)position, 0);
    }

    internal static ZenbeMex.Drawing.RelativeVerticalPosition ToRelativeVerticalPosition(int code)
    {
        return (ZenbeMex.Drawing.RelativeVerticalPosition)AlignmentConverter.verticalPositions.Forward(code, 0);
    }

    internal static int ToVerticalPositionCode(ZenbeMex.Drawing.RelativeVerticalPosition position)
    {
        return AlignmentConverter.verticalPositions.Backward((int)position, 2);
    }

    internal static int ToHorizontalAlignmentValue(int code)
    {
        return AlignmentConverter.horizontalAlignments.Forward(code);
    }

    internal static int ToHorizontalAlignmentCode(ZenbeMex.Drawing.HorizontalAlignment alignment)
    {
        return AlignmentConverter.horizontalAlignments.Backward((int)alignment, -1);
    }

    internal static int ToVerticalAlignmentValue(int code)
    {
        return AlignmentConverter.verticalAlignments.Forward(code);
    }

    internal static int ToVerticalAlignmentCode(ZenbeMex.Drawing.VerticalAlignment alignment)
    {
        return AlignmentConverter.verticalAlignments.Backward((int)alignment, -1);
    }
}
