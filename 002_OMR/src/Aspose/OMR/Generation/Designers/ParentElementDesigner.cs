/*
 * Base for designers that contain children. It keeps the child list and leaves child creation,
 * placement and fitting to its OverflowAction. As children are placed, it moves a cursor rectangle
 * forward along the movement vector's primary axis.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.OMR.Generation.Designers;

using Aspose.OMR.Generation.Config;

internal abstract class ParentElementDesigner : BaseElementDesigner
{
    private DesignDirector DesignDirector { get; set; }

    private List<BaseElementDesigner> Children { get; set; }

    internal OverflowAction OverflowAction { get; set; }

    /// <summary>
    /// One-shot flag: when set, the next MoveCursorAfterChild takes the child's space from the end
    /// of the cursor rather than the start, then clears the flag.
    /// </summary>
    internal bool SubtractFromEnd;

    internal ParentElementDesigner(BaseMovementVector movementVector, DesignDirector designDirector, OverflowAction overflowAction) : base(movementVector)
    {
        DesignDirector = designDirector;
        OverflowAction = overflowAction;
    }

    internal void AddChild(BaseElementDesigner childDesigner)
    {
        if (Children == null)
        {
            Children = new List<BaseElementDesigner>(5);
        }
        Children.Add(childDesigner);
    }

    /// <summary>
    /// The overflow action both creates the child's designer and maps its coordinates. maxSize is
    /// passed by reference so the action can change the space left for later children.
    /// </summary>
    protected CoordinateMap AllocateChildElement(BaseConfig child, ref Rectangle maxSize)
    {
        BaseElementDesigner designer = OverflowAction.CreateElementDesigner(child);
        return OverflowAction.MapCoordinates(child, ref maxSize, designer);
    }

    protected void MoveCursorAfterChild(ref Rectangle cursorRect, Rectangle childRect)
    {
        if (!SubtractFromEnd)
        {
            cursorRect = MovementVector.SubractPrimaryFromStart(cursorRect, childRect);
            return;
        }
        SubtractFromEnd = false;
        cursorRect = MovementVector.SubractPrimaryFromEnd(cursorRect, childRect);
    }

    /// <summary>
    /// Builds a rectangle at the cursor's start point that is primaryOffset long on the primary
    /// axis and as wide as the cursor on the secondary axis, then subtracts it from the cursor's
    /// start.
    /// </summary>
    protected void AddPrimaryOffset(ref Rectangle cursor, int primaryOffset)
    {
        Point startPoint = MovementVector.GetStartPoint(cursor);
        Size primaryOffsetSize = MovementVector.SetPrimaryAxis(Size.Empty, primaryOffset);
        primaryOffsetSize = MovementVector.SetSecondaryAxis(primaryOffsetSize, cursor.Size);
        cursor = MovementVector.SubractPrimaryFromStart(cursor, MovementVector.Rectangle(startPoint, primaryOffsetSize));
    }

    protected bool TryGetChildRectangle(CoordinateMap childMap, Rectangle cursorRect, out Rectangle childRect)
    {
        return OverflowAction.TryGetFitted(childMap, cursorRect, out childRect);
    }
}
