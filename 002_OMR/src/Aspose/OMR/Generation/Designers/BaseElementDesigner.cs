/*
 * Base for layout designers linked in a parent chain. Each one allocates its own area from its
 * parent's CoordinateMap, and can search upward for an ancestor by type, by predicate, or as a
 * cursor provider.
 */
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.MovementVectors;
using System;

namespace Aspose.OMR.Generation.Designers;

internal abstract class BaseElementDesigner
{
    protected BaseMovementVector MovementVector { get; }

    protected CoordinateMap Current { get; set; }

    /// <summary>
    /// A fixed left-to-right vector that does not depend on the MovementVector chosen by writing
    /// direction.
    /// </summary>
    protected LeftToRightVector RecognitionVector = new();
    private ParentElementDesigner Parent { get; set; }

    internal BaseElementDesigner(BaseMovementVector movementVector)
    {
        MovementVector = movementVector;
    }

    internal void SetParent(ParentElementDesigner parent) => Parent = parent;

    /// <summary>
    /// The search starts at the direct parent, never at this node, and returns the nearest ancestor
    /// of type T, or null once it passes the root.
    /// </summary>
    protected T GetParent<T>() where T : ParentElementDesigner
    {
        if (Parent == null)
        {
            return null;
        }

        if (Parent is T t)
        {
            return t;
        }

        return Parent.GetParent<T>();
    }

    protected ParentElementDesigner GetParent(Func<ParentElementDesigner, bool> filter)
    {
        if (Parent == null)
        {
            return null;
        }

        if (filter(Parent))
        {
            return Parent;
        }

        return Parent.GetParent(filter);
    }

    /// <summary>
    /// The same upward walk, stopping at the first ancestor that implements ICursorProvider.
    /// </summary>
    internal ICursorProvider GetClosestCursorProvider()
    {
        if (Parent == null)
        {
            return null;
        }

        if (Parent is ICursorProvider t)
        {
            return t;
        }

        return Parent.GetClosestCursorProvider();
    }

    internal abstract CoordinateMap Allocate(CoordinateMap parent);
}
