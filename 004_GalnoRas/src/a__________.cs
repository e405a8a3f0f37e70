/// <summary>
/// Holds the working state for rebuilding one source figure, and separately a conversion pipeline.
/// LoadElements must run first: it resets per-figure state, attaches a fresh figure to the frame
/// container, bridges gaps between neighbouring source segments and records in closed whether the
/// collected points run counter-clockwise. ResetLayout must supply segment arrays before ApplyMarks
/// or ApplyRightMarks copy Bezier points into them, and the first of ResetLayout or SetPending
/// fixes the initial snapshot. DocumentConverter4 declares project-management to e-book conversion
/// pairs and its two converter steps.
/// </summary>
internal sealed class PageLayout2
{
    private int pageIndex;
    private AnnotationShape rootFrame;
    private readonly FloatSize source;
    private readonly AnnotationShape frameContainer;
    private PathFigure elements;

    private DrawingElement currentItem;

    private object pendingState;
    private bool initialized;
    private bool dirty;
    private bool hasSnapshot;

    private PointPath snapshotPath;

    private BezierPath currentMark;
    private BezierPath lastMark;
    private BezierSegment[] currentSegments;
    private BezierSegment[] rightSegments;
    private bool locked;
    private bool closed;

    private int stateCode;

    internal PageLayout2(AnnotationShape shape, FloatSize size)
    {
      source = size;
      frameContainer = new AnnotationShape();
      SetRootFrame(shape);
      GetFrameContainer().SetStyle(shape.GetStyle().Clone());
      GetFrameContainer().GetStyle().SetDashPattern(DashedPathBuilder2.EmptyDashes);
      GetFrameContainer().GetStyle().SetCompoundArray(DashedPathBuilder2.EmptyDashes);
      GetFrameContainer().GetStyle().SetDashStyle(global::System.Drawing.Drawing2D.DashStyle.Solid);
      // A width between 0.9 and 1 inclusive is snapped to 1; for example 0.95 becomes 1, while 0.5
      // and 1.5 are kept.
      GetFrameContainer().GetStyle().SetWidth(size.Width >= 0.9f && size.Width <= 1f ? 1f : size.Width);
    }

    private static readonly object PendingMarker = new object();

    /// <summary>
    /// Clears the current, pending and snapshot state and sets the state code to 0. It also sets
    /// the page index to the source segment count and attaches a new empty figure with the source's
    /// closedness to the frame container.
    /// </summary>
    internal void LoadElements(PathFigure figure)
    {
      elements = new PathFigure();
      GetElements().SetClosed(figure.IsClosed());
      SetLocked(figure.IsClosed());
      GetFrameContainer().GetGeometry().GetFigures().Add(GetElements());
      currentItem = null;
      pendingState = null;
      snapshotPath = null;
      initialized = false;
      SetStateCode(0);
      SetPageIndex(figure.GetSegmentCount());

      // CollectPoints can change the source figure by inserting bridge segments and points, so the
      // segment count stored above is taken before those insertions.
      PointFList points = CollectPoints(figure);
      closed = GeometryHelpers.IsCounterClockwise(points);
    }

    internal void ApplyMarks(BezierPath path)
    {
      global::System.Drawing.PointF lastPoint = global::System.Drawing.PointF.Empty;
      // Slots past the path's point count repeat the last copied third point. With 2 path points
      // and 4 slots, slots 2 and 3 both get the third point of index 1, and an empty path leaves
      // every slot at the origin.
      for (int i = 0; i < currentSegments.Length; i++)
      {
        if (path.GetPointCount() > i)
        {
          currentSegments[i].SetFromSource(path, i);
          lastPoint = path.GetThirdPoint(i);
        }
        else
        {
          currentSegments[i].SetPoints(lastPoint, lastPoint, lastPoint);
        }
      }

      // The last mark is updated here only while the state code is 2 and no snapshot was taken.
      if (GetStateCode() == 2 && !GetHasSnapshot())
      {
        lastMark = path;
      }
    }

    internal void ApplyRightMarks(BezierPath path)
    {
      global::System.Drawing.PointF lastPoint = global::System.Drawing.PointF.Empty;
      for (int i = 0; i < rightSegments.Length; i++)
      {
        if (path.GetPointCount() > i)
        {
          // Filled in reverse: with 3 slots, path index 0 goes to slot 2 and index 2 to slot 0, so
          // padding lands in the lowest slots.
          rightSegments[rightSegments.Length - 1 - i].SetFromSource(path, i);
          lastPoint = path.GetThirdPoint(i);
        }
        else
        {
          rightSegments[rightSegments.Length - 1 - i].SetPoints(lastPoint, lastPoint, lastPoint);
        }
      }
    }

    internal void SetPending(PointPath path, PointPath item)
    {
      currentItem = item;
      pendingState = path;
      dirty = true;
      // Only the first SetPending or ResetLayout after initialization records the snapshot; later
      // calls just replace the current item and pending state.
      if (initialized)
      {
        return;
      }
      initialized = true;
      snapshotPath = path;
      hasSnapshot = true;
    }

    internal void ResetLayout(BezierPath path, BezierSegment[] segments, BezierSegment item)
    {
      ClearPending();
      currentMark = path;
      currentSegments = segments;
      // On first initialization rightSegments becomes the same array as currentSegments. Until a
      // later call supplies another array, ApplyRightMarks writes into the slots ApplyMarks uses.
      if (!initialized)
      {
        initialized = true;
        hasSnapshot = false;
        lastMark = path;
        rightSegments = segments;
      }
      currentItem = item;
      dirty = false;
    }

    private static PointFList CollectPoints(PathFigure figure)
    {
      PointFList points = new PointFList();
      bool previousIsPath = false;
      DrawingElement previous = null;
      for (int index = 0; index < figure.GetSegmentCount(); index++)
      {
        DrawingElement element = figure.GetSegments()[index];
        if (element is PointPath)
        {
          AddPathPoints((PointPath)element, figure, index, points, previous, previousIsPath);
          previousIsPath = true;
        }
        else if (element is BezierSegment)
        {
          if (AddSegmentPoints((BezierSegment)element, figure, index, points, previous, previousIsPath))
          {
            // A bridge was inserted at index, pushing this segment to index + 1; this step plus
            // the loop's own step moves past both.
            index++;
          }
          previousIsPath = false;
        }
        previous = element;
      }
      return points;
    }

    private static bool AddSegmentPoints(
      BezierSegment segment,
      PathFigure figure,
      int index,
      PointFList points,
      DrawingElement previous,
      bool previousIsPath)
    {
      bool inserted = false;
      points.Add(segment.StartPoint2());
      points.Add(segment.EndPoint2());
      // The first element of a closed figure with more than one segment is joined to the figure's
      // last element instead.
      if (previous != null)
      {
        if (Connect(segment, previous, false, previousIsPath, figure, index))
        {
          inserted = true;
        }
      }
      else if (figure.GetSegmentCount() != 1 && figure.IsClosed() && Connect(segment, figure.GetSegments()[figure.GetSegmentCount() - 1], false, figure.GetSegments()[figure.GetSegmentCount() - 1] is PointPath, figure, index))
      {
        inserted = true;
      }
      return inserted;
    }

    private static void AddPathPoints(
      PointPath path,
      PathFigure figure,
      int index,
      PointFList points,
      DrawingElement previous,
      bool previousIsPath)
    {
      points.AddRange(path.GetPoints());
      if (previous != null)
      {
        Connect(path, previous, true, previousIsPath, figure, index);
        return;
      }
      if (figure.GetSegmentCount() == 1 || !figure.IsClosed()) return;
      Connect(path, figure.GetSegments()[figure.GetSegmentCount() - 1], true, figure.GetSegments()[figure.GetSegmentCount() - 1] is PointPath, figure, index);
    }

    private static bool Connect(
      DrawingElement element,
      DrawingElement previous,
      bool isPath,
      bool previousIsPath,
      PathFigure figure,
      int index)
    {
      if (isPath)
      {
        ConnectPath(element, previous, previousIsPath);
        // Path joins only add points and never insert segments, so they report no insertion.
        return false;
      }
      return ConnectSegment(element, previous, previousIsPath, figure, index);
    }

    private static bool ConnectSegment(
      DrawingElement element,
      DrawingElement previous,
      bool previousIsPath,
      PathFigure figure,
      int index)
    {
      BezierSegment segment = (BezierSegment)element;
      // After a path, this segment's start is appended to that path. After a segment whose end is
      // not within 0.1 of this start, a two-point path joining them is inserted at index and true
      // is returned.
      if (previousIsPath)
        AppendPoint(previous, segment.StartPoint2());
      else
      {
        BezierSegment previousSegment = (BezierSegment)previous;

        if (!GeometryHelpers.IsWithinDistance(previousSegment.EndPoint2(), segment.StartPoint2(), 0.1f))
        {
          PointPath bridge = new PointPath(new global::System.Drawing.PointF[] { previousSegment.EndPoint2(), segment.StartPoint2() }, false);
          figure.GetSegments().Insert(index, bridge);
          return true;
        }
      }

      return false;
    }

    private static void ConnectPath(
      DrawingElement element,
      DrawingElement previous,
      bool previousIsPath)
    {
      PointPath path = (PointPath)element;
      if (previousIsPath)
      {
        AppendPoint(previous, path.GetPoints()[0]);
        return;
      }
      // After a Bezier segment, its end point is prepended to this path unless it already lies
      // within 0.1 of the path's first point.
      BezierSegment segment = (BezierSegment)previous;
      if (!GeometryHelpers.IsWithinDistance(segment.EndPoint2(), path.GetPoints()[0], 0.1f))
        path.GetPoints().Insert(0, segment.EndPoint2());
    }

    private static void AppendPoint(
      DrawingElement element,
      global::System.Drawing.PointF point)
    {
      PointPath path = (PointPath)element;
      // Skips the point when it lies within 0.1 of the path's current last point, so
      // near-duplicate points are not added.
      if (GeometryHelpers.IsWithinDistance(path.GetPoints()[path.GetPoints().GetCount() - 1], point, 0.1f)) return;
      path.GetPoints().Add(point);
    }

    /// <summary>
    /// Sets a shared marker object instead of null, so a cleared pending state can be told apart
    /// from the null that LoadElements leaves.
    /// </summary>
    internal void ClearPending() => pendingState = PendingMarker;

    internal PathFigure GetElements() => elements;

    internal FloatSize GetSource() => source;

    internal AnnotationShape GetFrameContainer() => frameContainer;

    internal DrawingElement GetCurrentItem() => currentItem;

    internal object GetPendingState() => pendingState;

    internal bool GetDirty() => dirty;

    internal bool GetHasSnapshot() => hasSnapshot;

    internal PointPath GetSnapshotPath() => snapshotPath;

    internal BezierPath GetCurrentMark() => currentMark;

    internal BezierPath GetLastMark() => lastMark;

    internal bool GetLocked() => locked;

    internal void SetLocked(bool value) => locked = value;

    internal bool GetClosed() => closed;

    internal int GetStateCode() => stateCode;

    internal void SetStateCode(int value) => stateCode = value;

    internal int GetPageIndex() => pageIndex;

    internal void SetPageIndex(int value) => pageIndex = value;

    internal AnnotationShape GetRootFrame() => rootFrame;

    internal void SetRootFrame(AnnotationShape value) => rootFrame = value;
}

internal sealed class DocumentConverter4 : ConversionPipeline3
{
    /// <summary>
    /// Pairs the project-management file types as sources with the e-book file types other than the
    /// excluded targets.
    /// </summary>
    public static readonly global::System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(global::GalnoRas.Conversion.FileTypes.FileType.GetAll<global::GalnoRas.Conversion.FileTypes.ProjectManagementFileType>(), global::GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<global::GalnoRas.Conversion.FileTypes.EBookFileType>(global::GalnoRas.Conversion.FileTypes.EBookFileType.ExcludedTargetTypes));

    protected override global::System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
      yield break;
    }

    protected override global::System.Collections.Generic.IEnumerable<IConvertProcessor> GetConverters()
    {
      // The two steps are yielded in this order, and each is built with its own
      // GetConverterSettings call.
      yield return new ConverterAdapter(GetConverterSettings());
      yield return new EBookConvertStep(GetConverterSettings());
    }

    protected override global::System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
      return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
