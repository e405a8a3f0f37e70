/*
 * Records geometry into a DrawingModel. Segments and contour sets collect in a current
 * ItemCollection6 boundary, and single shapes are pushed straight into the model's shape store
 * through akfh with that boundary attached. FlushPath hands the boundary to the model cache's femv
 * and starts an empty one. DiscardPath also hands it over but leaves none, so the appending and
 * attaching calls need a FlushPath first.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor.Fonts.Shx;
using ZenviNor.Fonts;
using ZenviNor.Fonts.Shx.Block;
using ZenviNor.Primitives;

internal sealed class GeometryRecorder
{
    private ItemCollection6 _boundaries;

    /// <exclude/>
    private tsn _paths;
    /// <exclude/>
    private DrawingModel _font;

    /// <exclude/>
    public GeometryRecorder(DrawingModel model)
    {
        _boundaries = new ItemCollection6();
        _paths = new tsn();
        _font = model;
        // Precision is set on the model as soon as the recorder takes it, before any geometry is
        // recorded.
        model.SetPrecision(1000);
    }

    /// <exclude/>
    public DrawingModel GetCanvas()
    {
        return _font;
    }

    /// <exclude/>
    public void MoveTo(double x, double y)
    {
        // MoveTo stores x as the model's MinX and y as its MaxY; these are the offsets the Add
        // methods apply to incoming coordinates later.
        GetCanvas().SetMinX(x);
        GetCanvas().SetMaxY(y);
    }

    /// <exclude/>
    public void LineTo(double x, double y)
    {
        GetCanvas().SetOffsetX(x);
        GetCanvas().SetOffsetY(y);
    }

    /// <exclude/>
    public void DiscardPath()
    {
        if (_boundaries != null)
            GetCanvas().GetCache().femv(_boundaries);
        _boundaries = null;
    }

    /// <exclude/>
    public void AddContours(double[][] outlines, double[][] holes)
    {
        for (int i = 0; i < outlines.Length; i++)
        {
            for (int j = 0; j < outlines[i].Length; j++)
            {
                // Only even-index entries, the first of each pair, are shifted: outlines by MaxY
                // and holes by MinX. The caller's arrays change in place, so MaxY = 5 turns [1, 2,
                // 3, 4] into [6, 2, 8, 4].
                if (j % 2 == 0)
                    outlines[i][j] += GetCanvas().GetMaxY();
            }
        }
        for (int k = 0; k < holes.Length; k++)
        {
            for (int l = 0; l < holes[k].Length; l++)
            {
                if (l % 2 == 0)
                {
                    holes[k][l] += GetCanvas().GetMinX();
                }
            }
        }
        ContourSet contourSet = new ContourSet(outlines, holes);
        _boundaries.Add(contourSet);
    }

    public void AddLineSegment(double start, double end)
    {
        // Only start is offset; end is stored as passed.
        _boundaries.Add(new ValueRange2(start + GetCanvas().GetMaxY(), end));
    }

    public void AddCurveSegment(double start, double end)
    {
        _boundaries.Add(new ValueRange(start + GetCanvas().GetMinX(), end));
    }

    /// <exclude/>
    public void FlushPath()
    {
        GetCanvas().GetCache().femv(_boundaries);
        _boundaries = new ItemCollection6();
    }

    public void AddCircle(CoordinatePair pair)
    {
        Point2D2 shape = new Point2D2(pair.GetX(), pair.GetY());
        // Each single shape receives the current boundary through its setter before it is added to
        // the model's store.
        shape.SetOwner(_boundaries);
        GetCanvas().GetShapes().GetStore().akfh(shape);
    }

    /// <exclude/>
    public void AddPoint(DoublePair pair)
    {
        CoordinatePoint shape = new CoordinatePoint(pair.First(), pair.Second());
        shape.SetAppearance(_boundaries);
        GetCanvas().GetShapes().GetStore().akfh(shape);
    }

    /// <exclude/>
    public void AddArc(AffineTransform2 transform)
    {
        Triangle2D shape = new Triangle2D(transform.A(), transform.B(), transform.C(), transform.D(), transform.E(), transform.F());
        shape.SetStyle(_boundaries);
        GetCanvas().GetShapes().GetStore().akfh(shape);
    }

    /// <exclude/>
    public void AddEllipse(PairedMeasure measure)
    {
        Point2D5 shape = new Point2D5(measure.GetFirstValue(), measure.GetSecondValue());
        shape.SetLayer(_boundaries);
        GetCanvas().GetShapes().GetStore().akfh(shape);
    }

    /// <exclude/>
    internal void AddPaths(StateHolder paths)
    {
        foreach (IGeometry _entity in paths.GetStore())
        {
            GetCanvas().GetShapes().GetStore().akfh(_entity);
        }
    }

    /// <exclude/>
    internal void AddTransformedPaths(StateHolder paths, double offsetX, double offsetY)
    {
        foreach (IGeometry _geometry in paths.GetStore())
        {
            // The offset call is applied to the Duplicate() result rather than to the entry in
            // paths, and that result is what goes into the store.
            IGeometry _copy = _geometry.Duplicate();
            _copy.__nafd033dffe6be6bb17ad0e90(offsetX, offsetY);
            GetCanvas().GetShapes().GetStore().akfh(_copy);
        }
    }
}
