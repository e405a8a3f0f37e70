/*
 * Records drawing calls as a list of WMF records instead of rendering them. The constructor builds
 * a header from the bounds and resolution, and ResetState then starts a fresh record list with
 * default modes and a window covering the canvas. Drawing and state overrides append records
 * through AddRecord, while OnObjectAdded turns logical brushes, pens, fonts and regions into
 * create records tagged with a handle index that SetPolyFillMode later looks up to emit select
 * records. ReorderObjects appends the end-of-file record before the base pass, ApplyHandleMap
 * renumbers handles and sets the header's object count, and ToImage wraps header and records into
 * a WmfImage.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class WmfRecordingGraphics : MetafilePlayer
{
    private const int DefaultDpi = 96;

    /// <summary>
    /// Stock-object handle values with the high bit set. SetPolyFillMode handles the null and DC
    /// brush and pen values specially, while the white brush, black pen and system font values
    /// serve only as the initial current selections.
    /// </summary>
    private const int StockWhiteBrush = int.MinValue;
    private const int StockNullBrush = -2147483643;
    private const int StockBlackPen = -2147483641;
    private const int StockNullPen = -2147483640;
    private const int StockSystemFont = -2147483635;
    private const int StockDcBrush = -2147483630;
    private const int StockDcPen = -2147483629;

    private readonly WmfHeader _header;
    /// <summary>
    /// All records in drawing order. ResetState replaces this list, so anything recorded before a
    /// reset is dropped.
    /// </summary>
    private MetaObjectList _objectList;
    private Rectangle _boundsRect;
    /// <summary>
    /// Handles of the current pen, brush and font; DrawStrings and DrawText read _font to measure
    /// text.
    /// </summary>
    private int _pen;
    private int _brush;
    private int _font;
    /// <summary>
    /// Path stored by FillPath and flattened later by BeginPath and EndPath.
    /// </summary>
    private GraphicsPath gp;

    internal WmfRecordingGraphics(Rectangle bounds, int ppi)
    {
        // A ppi of 0 falls back to 96.
        this._header = new WmfHeader(bounds.Width, bounds.Height) { SpecialHeader = { Inch = ppi == 0 ? DefaultDpi : ppi } };
        this._header.SpecialHeader.Frame = this._header.SpecialHeader.ToUnits(bounds);
        this._header.SpecialHeader.CanvasSize = this._header.SpecialHeader.Frame.Size;
        // ResetState runs last because it reads CanvasSize to set the window extent.
        ResetState();
    }

    internal Size GetFrameSize()
    {
        return this._header.SpecialHeader.Frame.Size;
    }

    public sealed override void ResetState()
    {
        // Base state is reset before the record list is replaced.
        base.ResetState();

        this._objectList = new MetaObjectList();
        // Default modes are recorded first, so every image starts with a transparent background,
        // baseline text alignment and copy-pen drawing.
        AddRecord(new WmfSetBkMode { BkMode = WmfMixMode.Transparent });
        AddRecord(new WmfSetTextAlign { TextAlign = WmfTextAlignmentModeFlags.Baseline });
        AddRecord(new WmfSetRop2 { DrawMode = WmfBinaryRasterOperation.Copypen });
        SetWindowOrigin(0, 0);
        // The window spans the canvas in header units; for example, a frame of 200 by 100 units
        // gives an extent of 200,100.
        SetWindowExtent(this._header.SpecialHeader.CanvasSize.Width, this._header.SpecialHeader.CanvasSize.Height);
        this._boundsRect = Rectangle.Empty;

        // Current selections return to the stock values without recording any select records.
        this._pen = StockBlackPen;
        this._brush = StockWhiteBrush;
        this._font = StockSystemFont;
    }

    public override void SetWindowOrigin(int x, int y)
    {
        AddRecord(new WmfSetWindowOrg { Point = new Point(x, y) });
    }

    public override void SetWindowExtent(int width, int height)
    {
        AddRecord(new WmfSetWindowExt { Point = new Point(width, height) });
    }

    public override void SetViewportOrigin(int x, int y)
    {
        AddRecord(new WmfSetViewportOrg { Point = new Point(x, y) });
    }

    public override void SetViewportExtent(int width, int height)
    {
        AddRecord(new WmfSetViewportExt { Point = new Point(width, height) });
    }

    public override void MoveTo(int x, int y)
    {
        AddRecord(new WmfMoveTo { Point = new Point(x, y) });
    }

    public override void LineTo(int x, int y)
    {
        AddRecord(new WmfLineTo { Point = new Point(x, y) });
    }

    public override void DrawArc(Rectangle rect, float startAngle, float sweepAngle)
    {
        Point pointStart;
        Point pointEnd;

        // The computed end point is stored as StartArc and the start point as EndArc.
        ArcPointCalculator.ComputeArcPoints(rect, startAngle, sweepAngle, out pointStart, out pointEnd);

        AddRecord(new WmfArc { Rectangle = rect, StartArc = pointEnd, EndArc = pointStart });
    }

    public override void DrawChord(Rectangle rect, float startAngle, float sweepAngle)
    {
        Point pointStart;
        Point pointEnd;

        ArcPointCalculator.ComputeArcPoints(rect, startAngle, sweepAngle, out pointStart, out pointEnd);

        WmfArc wmfArc = new WmfArc();
        wmfArc.Rectangle = rect;
        wmfArc.StartArc = pointEnd;
        wmfArc.EndArc = pointStart;

        WmfMoveTo wmfMoveTo = new WmfMoveTo();
        wmfMoveTo.Point = pointStart;

        AddRecord(wmfArc);
        AddRecord(wmfMoveTo);
        // Keeps the base class's tracked position in step with the recorded move to the arc's
        // start.
        SetCurrentPosition(pointStart);
    }

    public override void DrawEllipse(Rectangle rect)
    {
        AddRecord(new WmfEllipse { Rectangle = rect });
    }

    public override void DrawPie(Rectangle rect, float startAngle, float sweepAngle)
    {
        Point pointStart;
        Point pointEnd;
        ArcPointCalculator.ComputeArcPoints(rect, startAngle, sweepAngle, out pointStart, out pointEnd);

        AddRecord(new WmfPie { Rectangle = rect, Radial1 = pointEnd, Radial2 = pointStart });
    }

    public override void DrawPolygon(Point[] points, Rectangle rect)
    {
        // The rectangle argument is not used; only the points are recorded.
        AddRecord(new WmfPolygon { APoints = points });
    }

    public override void PolyLine(Point[] points, Rectangle rect)
    {
        AddRecord(new WmfPolyLine { APoints = points });
    }

    public override void DrawBeziers(Point[] points)
    {
        // Control points are flattened to a polyline, rounded to integer points and recorded
        // through PolyLine.
        Point[] flattenedPoints = GeometryConverter.RoundToPoints(GeometryHelper2.FlattenBezier(GeometryConverter.ToPointFArray(points)), 0);
        PolyLine(flattenedPoints, Rectangle.Empty);
    }

    public override void DrawLines(Point[] points)
    {
        // Uses the same flattening as DrawBeziers. Afterwards a move to the last flattened point
        // is recorded, and the tracked position follows it.
        Point[] flattenedPoints = GeometryConverter.RoundToPoints(GeometryHelper2.FlattenBezier(GeometryConverter.ToPointFArray(points)), 0);
        PolyLine(flattenedPoints, Rectangle.Empty);
        AddRecord(new WmfMoveTo { Point = flattenedPoints[flattenedPoints.Length - 1] });
        SetCurrentPosition(flattenedPoints[flattenedPoints.Length - 1]);
    }

    public override void FillPolyPolygon(Point[][] points, Rectangle rect)
    {
        AddRecord(new WmfPolyPolygon { APoints = points });
    }

    public override void BeginPath()
    {
        // Closed figures are gathered into one polypolygon, recorded after the polylines of all
        // open figures. FillPath must have stored gp before this runs.
        var points = new List<Point[]>();

        foreach (Figure figure in gp.Figures)
        {
            if (figure.IsClosed)
            {
                points.Add(GeometryHelper2.FlattenFigure(figure));
            }
            else
            {
                this.PolyLine(GeometryHelper2.FlattenFigure(figure), Rectangle.Empty);
            }
        }

        InsertPolyPolygonIntoRecords(points.ToArray());
    }

    public override void EndPath()
    {
        var figures = gp.Figures;
        var points = new Point[figures.Length][];
        // Each figure, closed or open, becomes one ring of a single polypolygon.
        for (var i = 0; i < figures.Length; i++)
        {
            var figure = figures[i];
            points[i] = GeometryHelper2.FlattenFigure(figure);
        }
        InsertPolyPolygonIntoRecords(points);
    }

    public override void DrawRectangle(Rectangle rect)
    {
        AddRecord(new WmfRectangle { Rectangle = rect });
    }

    public override void DrawStrings(string[] s, Point[] pos)
    {
        int index;
        WmfExtTextOut record;
        // The font is built from the logical font of the current _font handle. pos needs at least
        // as many entries as s.
        var newFont = EmfFontConverter.ToFont((EmfLogFont)GetObject(_font));

        for (index = 0; index < s.Length; index++)
        {
            var size = newFont.MeasureString(s[index]);
            // The rectangle starts at the text position and takes the measured size truncated
            // toward zero; for example, 52.7 by 14.9 becomes 52 by 14.
            var rect = new Rectangle(pos[index].X, pos[index].Y, (int)size.Width, (int)size.Height);

            record = new WmfExtTextOut();
            record.Text = s[index];
            record.Point = pos[index];
            record.Rectangle = rect;

            AddRecord(record);
        }
    }

    public override void DrawText(string s, Point pos, float angle)
    {
        var tmp = new WmfExtTextOut();

        tmp.Text = s;
        tmp.Point = pos;

        var font = (EmfLogFont)GetObject(_font);
        // Escapement is in tenths of a degree, so an angle of 30.04 rounds to 300. The change is
        // made on the object that GetObject returned.
        font.Escapement = (int)Math.Round(angle * 10f);

        var newFont = EmfFontConverter.ToFont(font);
        var size = newFont.MeasureString(s);
        var rect = new Rectangle(pos.X, pos.Y, (int)size.Width, (int)size.Height);

        tmp.Rectangle = rect;
        AddRecord(tmp);
    }

    public override void DrawBitmap(WmfDeviceIndependentBitmap wmfBitmap, Rectangle rectSrc, Rectangle rectDst)
    {
        // Each coordinate is narrowed to short, so values outside -32768 to 32767 wrap; for
        // example, a width of 40000 becomes -25536.
        AddRecord(new WmfDibStrechBlt
        {
            RasterOperation = WmfTernaryRasterOperation.SRCCOPY,
            DestHeight = (short)rectDst.Height,
            DestWidth = (short)rectDst.Width,
            XDest = (short)rectDst.X,
            YDest = (short)rectDst.Y,
            SrcHeight = (short)rectSrc.Height,
            SrcWidth = (short)rectSrc.Width,
            XSrc = (short)rectSrc.X,
            YSrc = (short)rectSrc.Y,
            SourceBitmap = wmfBitmap
        });
    }

    public override void FillRegion(Region region)
    {
        var wmfRgn = RegionConverter2.ToWmfRegion(region);
        var record = new WmfCreateRegion { Region = wmfRgn };
        AddRecord(record);
        // The select-clip record refers to the region record just added, so the two records must
        // stay in this order.
        AddRecord(new WmfSelectClipRegion(record));
    }

    public override void SaveState()
    {
        throw new NotImplementedException(StringDecoder.DecodeString(312921077));
    }

    public override void RestoreState()
    {
    }

    public override void SetPolyFillMode(int gdiConextInd)
    {
        WmfGraphicObject obj = null;
        // Stock null and DC handles record a fresh pen or brush under that handle. Any other
        // handle is looked up among the recorded objects, and its type decides whether it becomes
        // the current brush, pen or font.
        switch (gdiConextInd)
        {
            case StockNullBrush:
                obj = GetNullBrush(gdiConextInd);
                _brush = gdiConextInd;
                break;
            case StockDcBrush:
                obj = GetDefaultBrush(gdiConextInd);
                _brush = gdiConextInd;
                break;
            case StockNullPen:
                obj = GetNullPen(gdiConextInd);
                _pen = gdiConextInd;
                break;
            case StockDcPen:
                obj = GetDefaultPen(gdiConextInd);
                _pen = gdiConextInd;
                break;
            default:
                obj = FindGraphicObject(gdiConextInd);
                if (obj is WmfCreateBrushInDirect)
                {
                    _brush = gdiConextInd;
                }
                else if (obj is WmfCreatePenInDirect)
                {
                    _pen = gdiConextInd;
                }
                else if (obj is WmfCreateFontInDirect)
                {
                    _font = gdiConextInd;
                }
                obj = FindGraphicObject(gdiConextInd);
                break;
        }
        // A handle that matches no recorded object yields null, so no select record is written.
        if (obj != null)
        {
            AddRecord(new WmfSelectObject(obj));
        }
    }

    public override void SetBackgroundMode(int flags)
    {
        throw new NotImplementedException(StringDecoder.DecodeString(312920994));
    }

    public override void SetWorldTransform(Matrix matrix)
    {
    }

    public override void ModifyWorldTransform(Matrix matrix, MatrixOrder matrixOrder)
    {
    }

    public override void SetMapMode(int polyFillMode)
    {
        // The int is narrowed to short before the cast to the fill-mode enum.
        AddRecord(new WmfSetPolyFillMode { PolyFillMode = (WmfPolyFillMode)(short)polyFillMode });
    }

    public override void SetStretchMode(int colorref)
    {
        // Records a background colour from the given colour reference.
        AddRecord(new WmfSetBkColor { ColorRef = colorref });
    }

    public override void SetBkMode(int mixMode)
    {
        AddRecord(new WmfSetBkMode { BkMode = (WmfMixMode)(short)mixMode });
    }

    public override void DeleteObject(int colorref)
    {
        // Records a text colour from the given colour reference.
        AddRecord(new WmfSetTextColor { ColorRef = colorref });
    }

    public override void FillPath(GraphicsPath graphicsPath)
    {
        this.gp = graphicsPath;
    }

    public override void CloseFigure()
    {
        // Records a save of the device context; StrokePath records the matching restore.
        AddRecord(new WmfSaveDc());
    }

    public override void StrokePath()
    {
        AddRecord(new WmfRestoreDc());
    }

    public override int GetLastObjectIndex()
    {
        // Counts every record in the list, not only graphic objects.
        return this._objectList.Count;
    }

    public WmfCreateBrushInDirect CreateBrush(EmfLogBrushEx logBrushEx, int index)
    {
        var rec = new WmfCreateBrushInDirect();
        rec.LogBrush = logBrushEx;
        rec.Index = index;
        AddRecord(rec);
        return rec;
    }

    public void CreatePatternBrush(EmfDibColors usage, WmfDeviceIndependentBitmap sourceBitmap, int index)
    {
        AddRecord(new WmfDibCreatePatternBrush
        {
            ColorUsage = (WmfColorUsageEnum)usage,
            SourceBitmap = sourceBitmap,
            Style = WmfBrushStyle.Dibpattern,
            Index = index
        });
    }

    public WmfCreatePenInDirect CreatePen(EmfBasePen logPen, int index)
    {
        // A colour of 0 turns the pen into PS_NULL, and this changes the pen object that was
        // passed in.
        if (logPen.Argb32ColorRef == 0)
        {
            logPen.PenStyle = EmfPenStyle.PS_NULL;
        }

        var rec = new WmfCreatePenInDirect();
        // A pen that is not an EmfLogPen ends up with a null LogPen.
        rec.LogPen = logPen as EmfLogPen;
        rec.Index = index;
        AddRecord(rec);
        return rec;
    }

    public void CreateFont(EmfLogFont emfFont, int index)
    {
        AddRecord(new WmfCreateFontInDirect { LogFont = emfFont, Index = index });
    }

    public void CreateRegion(WmfRegion wmfRgn, int index)
    {
        AddRecord(new WmfCreateRegion { Region = wmfRgn, Index = index });
    }

    public override void OnObjectAdded(object logstruct, int ind)
    {
        // Dispatches on the runtime type; a type that matches none of the branches records
        // nothing.
        if (logstruct is EmfLogBrushEx)
        {
            CreateBrush((EmfLogBrushEx)logstruct, ind);
        }
        else if (logstruct is EmfDibObject)
        {
            var dibBrush = logstruct as EmfDibObject;
            CreatePatternBrush(dibBrush.GetColorUsage(), dibBrush.GetBitmap(), ind);
        }
        else if (logstruct is EmfBasePen)
        {
            CreatePen((EmfBasePen)logstruct, ind);
        }
        else if (logstruct is EmfLogFont)
        {
            CreateFont((EmfLogFont)logstruct, ind);
        }
        else if (logstruct is WmfRegion)
        {
            CreateRegion((WmfRegion)logstruct, ind);
        }
    }

    public WmfImage ToImage()
    {
        return new WmfImage(this._header) { Records = this._objectList };
    }

    public void AddRecord(WmfObject record)
    {
        this._objectList.Add(record);
    }

    public override void ReorderObjects()
    {
        // The end-of-file record is appended before the base pass runs.
        AddRecord(new WmfEof());
        base.ReorderObjects();
    }

    protected override void ApplyHandleMap(int[] ptInPlanes)
    {
        // Handles are remapped first, so the object count is taken from the renumbered records.
        HandleRemapper.RemapHandles(this._objectList);
        this._header.NumOfObjects = HandleRemapper.NextGraphicIndex(this._objectList);
    }

    /// <summary>
    /// Inserts the delete record at oldPosition, which shifts later records down; if no object has
    /// objIndex, the delete record is built from null.
    /// </summary>
    protected override void RelocateObject(int oldPosition, int objIndex)
    {
        // delete old object
        this._objectList.Insert(oldPosition, new WmfDeleteObject(FindGraphicObject(objIndex)));
    }

    private WmfGraphicObject FindGraphicObject(int objIndex)
    {
        // Linear scan that skips non-graphic records and returns the first object whose Index
        // matches.
        foreach (object obj in _objectList)
        {
            var wmfGraphicObj = obj as WmfGraphicObject;
            if (wmfGraphicObj == null)
            {
                continue;
            }

            if (wmfGraphicObj.Index == objIndex)
            {
                return wmfGraphicObj;
            }
        }

        return null;
    }

    private WmfGraphicObject GetNullPen(int objIndex)
    {
        // Each stock helper records a new create record under the given handle, so selecting the
        // same stock handle twice records two creates with one index.
        var pen = new EmfLogPen
        {
            Width = Point.Empty,
            Argb32ColorRef = 0,
            PenStyle = EmfPenStyle.PS_NULL
        };

        return CreatePen(pen, objIndex);
    }

    private WmfGraphicObject GetNullBrush(int objIndex)
    {
        var @default = new EmfLogBrushEx
        {
            Argb32ColorRef = 0,
            BrushStyle = WmfBrushStyle.Null,
            BrushHatch = EmfHatchStyle.HS_SOLIDCLR
        };

        return CreateBrush(@default, objIndex);
    }

    private WmfGraphicObject GetDefaultPen(int objIndex)
    {
        var cosmetic = new EmfLogPen
        {
            Width = new Point(1, 1),
            Argb32ColorRef = Color.Black.ToArgb(),
            PenStyle = EmfPenStyle.PS_COSMETIC
        };
        return CreatePen(cosmetic, objIndex);
    }

    private WmfGraphicObject GetDefaultBrush(int objIndex)
    {
        var brush = new EmfLogBrushEx
        {
            Argb32ColorRef = Color.White.ToArgb(),
            BrushStyle = WmfBrushStyle.Solid
        };
        return CreateBrush(brush, objIndex);
    }

    private void InsertPolyPolygonIntoRecords(Point[][] points)
    {
        // Nothing is recorded when there are no rings.
        if (points.Length != 0)
        {
            var tmp = new WmfPolyPolygon();
            tmp.APoints = points;
            AddRecord(tmp);
        }
    }

    public override bool TryDrawImage(Stream outStream, Rectangle bounds)
    {
        return false;
    }
}
