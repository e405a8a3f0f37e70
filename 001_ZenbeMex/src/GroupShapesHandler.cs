using System.Collections.Generic;

/// <summary>
/// Merges the segments of consecutive non-empty shapes into the first shape of each sequence.
/// </summary>
internal sealed class GroupShapesHandler : IAcceptanceRule
{
    /// <summary>
    /// Public constructor.
    /// </summary>
    public GroupShapesHandler()
    {
    }

    /// <summary>
    /// The only entry point for the static algorithm.
    /// </summary>
    public static void Attach(PathData data)
    {
        // Each call uses a fresh handler, so no merge state is shared between calls.
        GroupShapesHandler handler = new GroupShapesHandler();
        data.Accept(handler);
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        // State is reset per figure, so shapes from different figures are never merged together.
        mPreviousShape = null;
        mShapesToMerge = new List<PathShape3>();
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        // The last collecting shape may still be open when the figure ends, so it is refreshed
        // here too.
        if (mPreviousShape != null)
            mPreviousShape.Refresh(false);

        // Merged shapes are removed only after the visit, so the shape list is not changed while
        // it is being walked.
        foreach (PathShape3 shape in mShapesToMerge)
            figure.GetShapes().Remove(shape);
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 shape)
    {
        // Shapes with no segments neither start nor break a run of merged shapes.
        if (shape.GetSegments().GetCount() == 0)
            return true;

        if (mPreviousShape == null)
        {
            mPreviousShape = shape;
        }
        else
        {
            // Segments are appended in visit order, so the merged shape keeps the original drawing
            // order.
            mPreviousShape.GetSegments().AddRange(shape.GetSegments());
            mShapesToMerge.Add(shape);
        }

        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        // A bezier segment ends the current run, and the next non-empty shape starts a new one.
        if (mPreviousShape != null)
        {
            mPreviousShape.Refresh(false);
            mPreviousShape = null;
        }
        return true;
    }

    /// <summary>
    /// The shape that collects the segments of the following shapes.
    /// </summary>
    private PathShape3 mPreviousShape;
    /// <summary>
    /// The shapes whose segments were moved and that are removed at the end.
    /// </summary>
    private List<PathShape3> mShapesToMerge;
}
