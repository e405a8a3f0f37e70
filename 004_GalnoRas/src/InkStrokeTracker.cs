/*
 * Records drawn geometry into path figures while IsErasing is true. Incoming points and figures
 * are converted by the drawing context's page transform and appended to the figure in progress,
 * which is pushed into the current collection whenever it is closed or the next input does not
 * start where it ended. FinishDrawing moves the collection into savedStrokes, and
 * SaveState/RestoreState snapshot all four fields.
 */
using System;
using System.Drawing;

internal sealed class InkStrokeTracker
{
    /// <summary>
    /// Gates all collection. While false, figures are neither flushed nor added to currentStrokes.
    /// </summary>
    private bool isErasing;
    /// <summary>
    /// Result of the last FinishDrawing; null until then and after BeginErasing or
    /// ClearSavedStrokes.
    /// </summary>
    private PathBuilder savedStrokes;

    [Index]
    private readonly DrawingContext2 drawingContext;
    /// <summary>
    /// Completed figures of the recording in progress.
    /// </summary>
    private PathBuilder currentStrokes = new PathBuilder();
    /// <summary>
    /// Figure still being extended; it joins currentStrokes only once non-empty and flushed.
    /// </summary>
    private PathFigure currentStroke = new PathFigure();

    public InkStrokeTracker(DrawingContext2 drawingContext)
    {
        this.drawingContext = drawingContext;
    }

    public RenderSettings4 SaveState()
    {
        // Each path is cloned so later edits to the live figures do not alter the snapshot; null
        // fields stay null.
        RenderSettings4 state = new RenderSettings4();
        state.Visible(isErasing);
        state.Options(currentStroke != null ? currentStroke.Clone() : null);
        state.Secondary(currentStrokes != null ? currentStrokes.Clone() : null);
        state.Primary(savedStrokes != null ? savedStrokes.Clone() : null);
        return state;
    }

    public void RestoreState(RenderSettings4 state)
    {
        isErasing = state.Visible();
        currentStroke = state.Options();
        currentStrokes = state.Secondary();
        savedStrokes = state.Primary();
    }

    public void ResetState()
    {
        savedStrokes = null;
        isErasing = false;
        currentStrokes = null;
    }

    public void BeginErasing()
    {
        // A new recording discards the previous result and starts with an empty collection and
        // figure.
        savedStrokes = null;
        isErasing = true;
        currentStrokes = new PathBuilder();
        currentStroke = new PathFigure();
    }

    public void FinishDrawing()
    {
        // The pending figure is flushed first, while the flag is still set; flushing does nothing
        // once the flag is false.
        CloseCurrentStroke();
        savedStrokes = currentStrokes;
        isErasing = false;
        currentStrokes = null;
    }

    public void EndStrokeSegment()
    {
        // Outside a recording, or with an empty figure, nothing is closed or flushed.
        if (!IsErasing())
        {
            return;
        }

        if (currentStroke.GetPointCount() == 0)
        {
            return;
        }

        currentStroke.SetClosed(true);
        CloseCurrentStroke();
    }

    public void CloseCurrentStroke()
    {
        if (!IsErasing())
        {
            return;
        }

        if (currentStroke.GetPointCount() == 0)
        {
            return;
        }

        // After the push a fresh figure is started, so later points never extend a figure already
        // in the collection.
        currentStrokes.Segments().Add(currentStroke);
        currentStroke = new PathFigure();
    }

    public void ClearSavedStrokes()
    {
        savedStrokes = null;
    }

    public void AddPointArray(PointF[] points)
    {
        // Throws IndexOutOfRangeException on an empty array, because the first transformed point
        // is read.
        PointF[] transformed = TransformPoints(points);
        StartNewFigureIfDisconnected(transformed[0]);
        currentStroke.AddLines(transformed, false);
    }

    public void ExtendPointArray(PointF[] points)
    {
        PointF[] transformed = TransformPoints(points);
        StartNewFigureIfDisconnected(transformed[0]);
        currentStroke.AddBeziers(transformed);
    }

    private void StartNewFigureIfDisconnected(PointF point)
    {
        // If the current figure ends at (10,10) and the next input starts at (10,10), drawing
        // continues in the same figure. A start at (20,5) instead flushes it and opens a new one.
        if (IsErasing() && currentStroke.GetPointCount() != 0 && !PointsEqual(currentStroke.GetLastPoint(), point))
        {
            currentStrokes.Segments().Add(currentStroke);
            currentStroke = new PathFigure();
        }
    }

    private static bool PointsEqual(PointF first, PointF second)
    {
        return FloatComparer.AreEqual(first.X, second.X) && FloatComparer.AreEqual(first.Y, second.Y);
    }

    private PointF[] TransformPoints(PointF[] points)
    {
        // The copy keeps the caller's array unchanged, since the page transform rewrites the
        // points in place.
        PointF[] result = new PointF[points.Length];
        points.CopyTo(result, 0);
        drawingContext.GetPageTransform().TransformPoints(result);
        return result;
    }

    public void AddStroke(PathFigure figure)
    {
        figure.Transform(drawingContext.GetPageTransform().GetMatrix());
        StartNewFigureIfDisconnected(figure.GetFirstPoint());
        currentStroke.Append(figure);
    }

    public void AddStrokeToStrokes(PathFigure figure)
    {
        AppendFigure(figure, true);
    }

    private void AppendFigure(PathFigure figure, bool transform)
    {
        // Flushing first keeps collection order: the figure drawn so far precedes the added one.
        CloseCurrentStroke();
        if (transform)
        {
            figure.Transform(drawingContext.GetPageTransform().GetMatrix());
        }
        // The figure is transformed even when not recording, but it is only kept while recording.
        if (!IsErasing())
        {
            return;
        }
        currentStrokes.Segments().Add(figure);
    }

    public void AddStrokes(PathBuilder strokes)
    {
        for (int i = 0; i < strokes.SegmentCount(); i++)
        {
            PathFigure figure = strokes.Segments()[i];
            AddStrokeToStrokes(figure);
        }
    }

    public void AddStrokesRaw(PathBuilder strokes)
    {
        for (int i = 0; i < strokes.SegmentCount(); i++)
        {
            PathFigure figure = strokes.Segments()[i];
            AppendFigure(figure, false);
        }
    }

    public void MarkSavedStrokesDirty()
    {
        if (savedStrokes == null)
        {
            return;
        }

        // Marks every saved figure as closed; no-op when nothing is saved.
        for (int i = 0; i < savedStrokes.SegmentCount(); i++)
        {
            savedStrokes.Segments()[i].SetClosed(true);
        }
    }

    public PathBuilder GetSavedStrokes()
    {
        return savedStrokes;
    }

    public bool IsErasing()
    {
        return isErasing;
    }
}
