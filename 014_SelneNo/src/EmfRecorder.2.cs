/*
 * Records drawing calls as a list of EMF records that BuildImage later wraps as an EmfImage. Reset
 * empties the list, puts the shared header first and adds default background, text-alignment and
 * raster-operation records; the constructor calls it. Most drawing methods append one record, and
 * many pick a 16-bit variant when the bounds fit in short range. SelectObject tracks the current
 * pen, brush and font handles. DrawText and DrawString use the current font to measure text. PNG
 * images go into EMF+ comment records, and FlushObjectTable closes EMF+ output before appending
 * EmfEof.
 */
using System;
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class EmfRecorder : MetaRecorderBase
{
    /// <summary>
    /// Stock-object handles with the high bit set; SelectObject compares against them directly
    /// instead of looking the handle up with GetObject.
    /// </summary>
    private const int NullBrush = unchecked((int)0x80000005);
    private const int BlackPen = unchecked((int)0x80000007);
    private const int NullPen = unchecked((int)0x80000008);
    private const int SystemFont = unchecked((int)0x8000000D);
    private const int DcBrush = unchecked((int)0x80000012);
    private const int DcPen = unchecked((int)0x80000013);

    /// <summary>
    /// Built once in the constructor and added again by every Reset, so the record and handle
    /// counts that BuildImage writes land in this same object.
    /// </summary>
    private readonly EmfHeaderObject _emfHeader;
    /// <summary>
    /// Records in output order; Reset adds the header first so it sits at index 0, where BuildImage
    /// and InjectEmfPlusStreamingCommandsTask expect it.
    /// </summary>
    private MetaObjectList _metaObjectList;
    /// <summary>
    /// Bounds of the last path measured by CapturePathBounds, written into StrokePath and
    /// StrokeAndFillPath records; Reset sets it to Rectangle.Empty.
    /// </summary>
    private Rectangle _emfBounds;
    /// <summary>
    /// Pen, brush and font handles as tracked by SelectObject. Reset sets the pen to BlackPen, the
    /// font to SystemFont and the brush to int.MinValue, which equals none of the stock constants.
    /// </summary>
    private int _currentPenIndex;
    private int _currentBrushIndex;
    private int _currentFontIndex;
    private ProgressHandler _scaleFactorRaiseDelegate;
    /// <summary>
    /// EMF+ object id for the next PNG image; written as a byte into both the object record and the
    /// draw record so the draw refers to that object, then incremented.
    /// </summary>
    private int _imageObjectIndex;
    /// <summary>
    /// Set by InjectEmfPlusStreamingCommandsTask; makes FlushObjectTable append the EMF+
    /// end-of-file comment.
    /// </summary>
    private bool _hasEmfPlus;
    private readonly EmfPathRecorder _emfMetafilePathCalculator;
    /// <summary>
    /// One version instance shared by the EMF+ header and every EMF+ image record.
    /// </summary>
    private readonly EmfPlusGraphicsVersion _emfPlusVersion = new EmfPlusGraphicsVersion()
    {
        GraphicsVersion = EmfPlusGraphicsVersionEnum.GraphicsVersion1,
        MetafileSignature = 900097
    };

    public EmfRecorder(Rectangle bounds, Size device, Size millimeters)
    {
        _emfMetafilePathCalculator = new EmfPathRecorder(this);
        // Bounds are the frame rectangle scaled with the device size and the millimeter size,
        // while Frame keeps the rectangle exactly as passed in.
        _emfHeader = new EmfHeaderObject
        {
            Bounds = EmfBounds.ScaleRectangle(bounds, device, millimeters),
            Frame = bounds,
            Device = device,
            Millimeters = millimeters,
            RecordSignature = EmfFormatSignature.ENHMETA_SIGNATURE,
        };

        // Called last because Reset uses both _emfMetafilePathCalculator and _emfHeader, so both
        // must already be assigned.
        Reset();
    }

    public ProgressHandler GetProgressHandler()
    {
        return _scaleFactorRaiseDelegate;
    }

    public void SetProgressHandler(ProgressHandler value)
    {
        _scaleFactorRaiseDelegate = value;
    }

    /// <summary>
    /// Resets the instance and clears all drawn information.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        _emfMetafilePathCalculator.Reset();
        // A fresh list discards every earlier record, including any EMF+ comments, before the
        // header and the default state records are added again.
        _metaObjectList = new MetaObjectList();
        EmfMetafileHeader header = new EmfMetafileHeader();
        header.EmfHeader = _emfHeader;
        AddRecord(header);
        AddRecord(new EmfSetBkMode() { BackgroundMode = EmfBackgroundMode.TRANSPARENT });
        AddRecord(new EmfSetTextAlign() { TextAlignmentMode = 0x18 });
        AddRecord(new EmfSetRop2() { Rop2Mode = WmfBinaryRasterOperation.Copypen });
        _emfBounds = Rectangle.Empty;
        _currentPenIndex = BlackPen;
        // int.MinValue matches none of the stock brush constants, so no brush counts as selected
        // until SelectObject sets one.
        _currentBrushIndex = int.MinValue;
        _currentFontIndex = SystemFont;
    }

    /// <inheritdoc />
    public override void SetWindowOrigin(int x, int y)
    {
        AddRecord(new EmfSetWindowOrgEx() { Origin = new Point(x, y) });
    }

    /// <inheritdoc />
    public override void SetWindowExtent(int width, int height)
    {
        AddRecord(new EmfSetWindowExtEx() { Extent = new Size(width, height) });
    }

    /// <inheritdoc />
    public override void SetViewportOrigin(int x, int y)
    {
        AddRecord(new EmfSetViewportOrgEx() { Origin = new Point(x, y) });
    }

    /// <inheritdoc />
    public override void SetViewportExtent(int width, int height)
    {
        AddRecord(new EmfSetViewportExtEx() { Extent = new Size(width, height) });
    }

    /// <summary>
    /// Sets the direction that are used for the drawing arcs.
    /// </summary>
    /// <param name="arcDirection">Arc direction.</param>
    public void SetArcDirection(EmfArcDirection arcDirection)
    {
        AddRecord(new EmfSetArcDirection() { ArcDirection = arcDirection });
    }

    /// <inheritdoc />
    public override void MoveTo(int x, int y)
    {
        // Updates the tracked position as well as writing the record, because
        // GetRectangleForPointsList starts its box at GetX/GetY.
        AddRecord(new EmfMoveToEx() { Offset = new Point(x, y) });
        SetPosition(x, y);
    }

    /// <inheritdoc />
    public override void LineTo(int x, int y)
    {
        AddRecord(new EmfLineTo() { Point = new Point(x, y) });
        SetPosition(x, y);
    }

    /// <inheritdoc />
    public override void DrawArc(Rectangle bounds, float startAngle, float sweepAngle)
    {
        Point p1;
        Point p2;
        // EMF arc records store start and end points rather than angles, so the angles are turned
        // into the two endpoints on the ellipse inside bounds.
        ArcGeometry3.GetArcEndpoints(bounds, startAngle, sweepAngle, out p1, out p2);
        AddRecord(new EmfArc() { Box = bounds, Start = p1, End = p2 });
    }

    /// <inheritdoc />
    public override void ArcTo(Rectangle bounds, float startAngle, float sweepAngle)
    {
        Point p1;
        Point p2;
        ArcGeometry3.GetArcEndpoints(bounds, startAngle, sweepAngle, out p1, out p2);
        AddRecord(new EmfArcTo() { Box = bounds, Start = p1, End = p2 });
        // Unlike DrawArc, ArcTo moves the tracked position to the arc's end point p2, as the
        // record itself continues from the current point.
        SetPosition(p2);
    }

    /// <inheritdoc />
    public override void DrawEllipse(Rectangle bounds)
    {
        AddRecord(new EmfEllipse() { Box = bounds });
    }

    /// <inheritdoc />
    public override void DrawPie(Rectangle bounds, float startAngle, float sweepAngle)
    {
        Point p1;
        Point p2;
        ArcGeometry3.GetArcEndpoints(bounds, startAngle, sweepAngle, out p1, out p2);
        AddRecord(new EmfPie() { Box = bounds, Start = p1, End = p2 });
    }

    /// <inheritdoc />
    public override void DrawPolygon(Point[] points, Rectangle bounds)
    {
        // A null or empty array writes no record.
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        if (bounds.IsEmpty)
        {
            // Empty bounds are computed from the points before the size test.
            bounds = GeometryMath.GetBounds(points);
        }

        // The 16-bit record is chosen only when every edge fits in short range. For example,
        // bounds from (0,0) to (40000,10) have Right 40000 > 32767, so EmfPolygon is written.
        if (bounds.Left < short.MinValue || bounds.Right > short.MaxValue || bounds.Top < short.MinValue || bounds.Bottom > short.MaxValue)
        {
            AddRecord(new EmfPolygon() { APoints = points, Bounds = bounds });
        }
        else
        {
            AddRecord(new EmfPolygon16() { APoints = points, Bounds = bounds });
        }
    }

    /// <inheritdoc />
    public override void DrawPolyPolygon(Point[][] points, Rectangle bounds)
    {
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        // No size test here: a poly-polygon always uses the 32-bit record, with bounds exactly as
        // passed.
        AddRecord(new EmfPolyPolygon() { APoints = points, Bounds = bounds });
    }

    /// <inheritdoc />
    public override void DrawPolyline(Point[] points, Rectangle bounds)
    {
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        if (bounds.IsEmpty)
        {
            bounds = GeometryMath.GetBounds(points);
        }

        // Same test as DrawPolygon: any edge outside short range forces the 32-bit EmfPolyline.
        if (bounds.Left < short.MinValue || bounds.Right > short.MaxValue || bounds.Top < short.MinValue || bounds.Bottom > short.MaxValue)
        {
            AddRecord(new EmfPolyline() { APoints = points, Bounds = bounds });
        }
        else
        {
            AddRecord(new EmfPolyline16() { APoints = points, Bounds = bounds });
        }
    }

    /// <summary>
    /// Draws connected lines from the current position through the specified points.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="bounds">The bounds of the points.</param>
    public void PolylineTo(Point[] points, Rectangle bounds)
    {
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        // Bounds are used as passed, with no recalculation when empty, and decide between the
        // 32-bit and 16-bit records.
        if (bounds.Left < short.MinValue || bounds.Right > short.MaxValue || bounds.Top < short.MinValue || bounds.Bottom > short.MaxValue)
        {
            AddRecord(new EmfPolylineTo() { APoints = points, Bounds = bounds });
        }
        else
        {
            AddRecord(new EmfPolylineTo16() { APoints = points, Bounds = bounds });
        }

        // Moves the tracked position to the last point, the point where the drawn line ends.
        SetPointPosition(points[points.Length - 1]);
    }

    /// <inheritdoc />
    public override void DrawBezier(Point[] points)
    {
        int left, top, right, bottom;
        // The box starts at the current position and grows with each point. From position (10,10)
        // with points (0,5) and (20,30), left 0, top 5, right 20 and bottom 30 give Rectangle(0,
        // 5, 20, 25).
        GetRectangleForPointsList(points, out left, out top, out right, out bottom);

        if (left < short.MinValue || right > short.MaxValue || top < short.MinValue || bottom > short.MaxValue)
        {
            AddRecord(new EmfPolyBezier(){ APoints = points, Bounds = new Rectangle(left, top, right - left, bottom - top) });
        }
        else
        {
            AddRecord(new EmfPolyBezier16() { APoints = points, Bounds = new Rectangle(left, top, right - left, bottom - top) });
        }
    }

    /// <inheritdoc />
    public override void BezierTo(Point[] points)
    {
        int left, top, right, bottom;
        GetRectangleForPointsList(points, out left, out top, out right, out bottom);

        if (left < short.MinValue || right > short.MaxValue || top < short.MinValue || bottom > short.MaxValue)
        {
            AddRecord(new EmfPolyBezierTo() { APoints = points, Bounds = new Rectangle(left, top, right - left, bottom - top) });
        }
        else
        {
            AddRecord(new EmfPolyBezierTo16() { APoints = points, Bounds = new Rectangle(left, top, right - left, bottom - top) });
        }
        // The last point becomes the new position, so a later BezierTo or PolylineTo continues
        // from there.
        SetPosition(points[points.Length - 1]);
    }

    /// <inheritdoc />
    public override void StrokePath()
    {
        // Uses the bounds stored by the last CapturePathBounds, which are Rectangle.Empty if no
        // path was measured since Reset.
        AddRecord(new EmfStrokePath() { Bounds = _emfBounds });
    }

    /// <inheritdoc />
    public override void StrokeAndFillPath()
    {
        AddRecord(new EmfStrokeAndFillPath() { Bounds = _emfBounds });
    }

    /// <inheritdoc />
    public override void DrawRectangle(Rectangle bounds)
    {
        AddRecord(new EmfRectangle() { Box = bounds });
    }

    /// <inheritdoc />
    public override void DrawText(string[] values, Point[] locations)
    {
        int index;
        EmfText subText;
        EmfText[] subTextsArray;

        // The object at the current font handle is cast to EmfLogFont and converted once to a
        // TextFont for measuring every string.
        TextFont fontCore = EmfFontConverter.CreateFont((EmfLogFont)GetObject(_currentFontIndex));

        subTextsArray = new EmfText[values.Length];

        // values and locations are paired by index, so locations needs at least as many items as
        // values. Each measured size is truncated to int: 52.7 x 14.9 gives a 52 x 14 rectangle at
        // the location.
        for (index = 0; index < values.Length; index++)
        {
            System.Drawing.SizeF textSize = fontCore.GetSizeOfText(values[index]);
            Rectangle textRectangle = new Rectangle(locations[index].X, locations[index].Y, (int)textSize.Width, (int)textSize.Height);
            subText = new EmfText();
            subText.StringBuffer = values[index];
            subText.Reference = locations[index];
            subText.Rectangle = textRectangle;
            subTextsArray[index] = subText;
        }

        // All strings go into one PolyTextOutW record rather than one record each.
        AddRecord(new EmfPolyTextOutW() { WEmrText = subTextsArray });
    }

    /// <inheritdoc />
    public override void DrawString(string value, Point location, float angle)
    {
        EmfText subText = new EmfText();
        subText.StringBuffer = value;
        subText.Reference = location;

        EmfLogFont font = (EmfLogFont)GetObject(_currentFontIndex);
        // Escapement is set in tenths of a degree on the font from GetObject before measuring; an
        // angle of 45 gives 450 and 12.34 gives 123.
        font.Escapement = (int)System.Math.Round(angle * 10F);
        System.Drawing.SizeF textSize = EmfFontConverter.CreateFont(font).GetSizeOfText(value);
        Rectangle textRectangle = new Rectangle(location.X, location.Y, (int)textSize.Width, (int)textSize.Height);

        // Compatible graphics mode with unit scales; the bounds are the measured size placed at
        // the reference point.
        AddRecord(new EmfExtTextOutW()
        {
            Bounds = textRectangle,
            WEmrText = subText,
            IGraphicsMode = EmfGraphicsMode.GM_COMPATIBLE,
            ExScale = 1F,
            EyScale = 1F
        });
    }

    /// <inheritdoc />
    public override void DrawBitmap(WmfDeviceIndependentBitmap image, Rectangle from, Rectangle to)
    {
        // The source rectangle of the bitmap is stretched onto the destination with SRCCOPY, and
        // the record bounds equal the destination.
        AddRecord(new EmfStretchBlt()
        {
            Bounds = to,
            SourceBitmap = image,
            SrcRect = from,
            DestRect = to,
            Argb32BkColorSrc = -1,
            UsageSrc = EmfDibColors.DIB_RGB_COLORS,
            BitBltRasterOperation = WmfTernaryRasterOperation.SRCCOPY
        });
    }

    /// <inheritdoc />
    public override void SetClipRegion(Region region)
    {
        // RGN_COPY makes the converted region replace the current clip instead of combining with
        // it.
        AddRecord(new EmfExtSelectClipRgn() { RgnData = RegionConverter.ToEmfRegionData(region), RegionMode = EmfRegionMode.RGN_COPY });
    }

    /// <inheritdoc />
    public override void SetClipPath()
    {
        AddRecord(new EmfSelectClipPath() { RegionMode = EmfRegionMode.RGN_COPY });
    }

    /// <inheritdoc />
    public override void ClearClipRegion()
    {
        // Clearing writes a copy-mode clip region with zero rectangles and an empty rectangle
        // array, rather than a separate clear record.
        AddRecord(new EmfExtSelectClipRgn()
        {
            RgnData = new EmfRegionData()
            {
                RegionDataHeader = new EmfRegionDataHeader() { CountRects = 0 },
                Data = new Rectangle[0]
            },
            RegionMode = EmfRegionMode.RGN_COPY,
        });
    }

    /// <inheritdoc />
    public override void SelectObject(int objectIndex)
    {
        // Stock null and DC handles change the tracked state directly. Other handles are looked up
        // and sorted by object type: brushes and DIB pattern brushes, pens, then fonts. Any other
        // object type changes no index.
        if (objectIndex == NullBrush || objectIndex == DcBrush)
        {
            _currentBrushIndex = objectIndex;
        }
        else if (objectIndex == NullPen || objectIndex == DcPen)
        {
            _currentPenIndex = objectIndex;
        }
        else
        {
            var tempObject = GetObject(objectIndex);
            if (tempObject is EmfLogBrushEx || tempObject is DeviceIndependentBitmapRecord)
            {
                _currentBrushIndex = objectIndex;
            }
            else if (tempObject is EmfBasePen)
            {
                _currentPenIndex = objectIndex;
            }
            else if (tempObject is EmfLogFont)
            {
                _currentFontIndex = objectIndex;
            }
        }
        // The select record is written for every handle, whether or not a tracked index changed.
        AddRecord(new EmfSelectObject() { ObjectHandle = objectIndex });
    }

    /// <inheritdoc />
    public override void SetMiterLimit(int limit)
    {
        AddRecord(new EmfSetMiterLimit() { MiterLimit = limit });
    }

    /// <inheritdoc />
    public override void SetWorldTransform(Matrix matrix)
    {
        if (matrix == null)
        {
            // A null matrix is recorded as a new Matrix().
            AddRecord(new EmfSetWorldTransform() { Xform = new Matrix() });
        }
        else
        {
            AddRecord(new EmfSetWorldTransform() { Xform = MatrixHelper.CloneMatrix(matrix) });
        }
    }

    /// <inheritdoc />
    public override void ModifyWorldTransform(Matrix matrix, MatrixOrder order)
    {
        // A null or identity matrix writes nothing. Append maps to right-multiply and any other
        // order maps to left-multiply.
        if (matrix != null && !MatrixHelper.IsIdentity(matrix))
        {
            AddRecord(new EmfModifyWorldTransform()
            {
                Xform = MatrixHelper.CloneMatrix(matrix),
                ModifyWorldTransformMode = order == MatrixOrder.Append ? EmfModifyWorldTransformMode.MWT_RIGHTMULTIPLY : EmfModifyWorldTransformMode.MWT_LEFTMULTIPLY
            });
        }
    }

    public void CreateBrush(EmfLogBrushEx logBrushEx, int currentStockObjectsCount)
    {
        // currentStockObjectsCount is written as the handle the created brush will occupy;
        // CreatePen and CreateFont use it the same way.
        AddRecord(new EmfCreateBrushIndirect() { LogBrush = logBrushEx, IhBrush = currentStockObjectsCount });
    }

    public void CreateDibPatternBrush(EmfDibColors usage, WmfDeviceIndependentBitmap deviceIndependentBitmap, int currentStockObjectsCount)
    {
        AddRecord(new EmfCreateDibPatternBrushPt() { Usage = usage, BitmapBuffer = deviceIndependentBitmap, IhBrush = currentStockObjectsCount });
    }

    public void CreatePen(EmfBasePen basePen, int currentStockObjectsCount)
    {
        // EmfLogPenEx goes to the extended create-pen record; any other EmfBasePen goes to
        // EmfCreatePen as an EmfLogPen.
        if (basePen is EmfLogPenEx)
        {
            AddRecord(new EmfExtCreatePen() { Elp = basePen as EmfLogPenEx, IhPen = currentStockObjectsCount });
        }
        else
        {
            AddRecord(new EmfCreatePen() { LogPen = basePen as EmfLogPen, IhPen = currentStockObjectsCount });
        }
    }

    public void CreateFont(EmfLogFont font, int currentStockObjectsCount)
    {
        AddRecord(new EmfExtCreateFontIndirectW() { Elw = font, IhFonts = currentStockObjectsCount });
    }

    /// <inheritdoc />
    public override void CreateObject(object obj, int currentStockObjectsCount)
    {
        // Dispatches on the runtime type and returns after the first match. Objects of none of the
        // four handled types write no record.
        if (obj is EmfLogBrushEx)
        {
            CreateBrush((EmfLogBrushEx)obj, currentStockObjectsCount);
            return;
        }

        if (obj is DeviceIndependentBitmapRecord)
        {
            var dibPatternBrush = obj as DeviceIndependentBitmapRecord;
            // Usage and bitmap come from the DeviceIndependentBitmapRecord itself.
            CreateDibPatternBrush(dibPatternBrush.GetColorUsage(), dibPatternBrush.GetDibBitmap(), currentStockObjectsCount);
            return;
        }

        if (obj is EmfBasePen)
        {
            CreatePen((EmfBasePen)obj, currentStockObjectsCount);
            return;
        }

        if (obj is EmfLogFont)
        {
            CreateFont((EmfLogFont)obj, currentStockObjectsCount);
        }
    }

    /// <inheritdoc />
    public override void SetPolyFillMode(int fillMode)
    {
        // The integer is cast to EmfPolygonFillMode as it is, with no range check.
        AddRecord(new EmfSetPolyFillMode() { PolygonFillMode = (EmfPolygonFillMode)fillMode });
    }

    /// <inheritdoc />
    public override void SetBkColor(int color)
    {
        AddRecord(new EmfSetBkColor() { Argb32Color = color });
    }

    /// <inheritdoc />
    public override void SetBkMode(int mode)
    {
        AddRecord(new EmfSetBkMode() { BackgroundMode = (EmfBackgroundMode)mode });
    }

    /// <inheritdoc />
    public override void SetTextColor(int color)
    {
        AddRecord(new EmfSetTextColor() { Argb32Color = color });
    }

    /// <inheritdoc />
    public override void CapturePathBounds(GraphicsPath graph)
    {
        RectangleF pathBounds;
        // Measures the path, then resets the calculator so the next path starts empty, and keeps
        // the float bounds as an int rectangle for the next stroke record.
        _emfMetafilePathCalculator.GetPathBounds(graph, out pathBounds);
        _emfMetafilePathCalculator.Reset();
        _emfBounds = RectangleHelper.ToRectangle(pathBounds);
    }

    /// <inheritdoc />
    public override void SaveDc()
    {
        AddRecord(new EmfSaveDc());
    }

    /// <inheritdoc />
    public override void RestoreDc()
    {
        // A SavedDc of -1 restores the state saved by the latest SaveDc.
        AddRecord(new EmfRestoreDc() { SavedDc = -1 });
    }

    public void CloseFigure()
    {
        AddRecord(new EmfCloseFigure());
    }

    /// <summary>
    /// Gets number of drawn records.
    /// </summary>
    /// <returns>The number of records.</returns>
    public override int GetRecordCount()
    {
        // Counts every record in the list, the header and the Reset defaults included.
        return _metaObjectList.Count;
    }

    /// <summary>
    /// Adds an specified record.
    /// </summary>
    /// <param name="rec">The record.</param>
    public void AddRecord(EmfRecord rec)
    {
        _metaObjectList.Add(rec);
    }

    /// <inheritdoc />
    public override void FlushObjectTable()
    {
        // Order matters: the EMF+ end-of-file comment (only if EMF+ was used) comes before EmfEof,
        // and both come before the base flush.
        EmfPlusEndMetafileTask();
        AddRecord(new EmfEof());
        base.FlushObjectTable();
    }

    /// <inheritdoc />
    public override bool TryAddPngImage(Stream pngImageAsStream, Rectangle destinationRectangle)
    {
        // If the stream is not a PNG, nothing is written and false is returned. Otherwise the
        // image comment is appended first, then the EMF+ header is inserted ahead of it if not yet
        // present.
        if (SaveEmfPlusImageAsBitmapTask(pngImageAsStream, destinationRectangle))
        {
            InjectEmfPlusStreamingCommandsTask();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the image from the recorded records.
    /// </summary>
    /// <returns>The metafile image.</returns>
    public EmfImage BuildImage()
    {
        // Record and handle counts are written into the header only here, so records added after
        // BuildImage are not counted. Handles is one more than GetRecordCount2().
        EmfMetafileHeader header = (EmfMetafileHeader)_metaObjectList[0];
        header.EmfHeader.Records = (short)_metaObjectList.Count;
        header.EmfHeader.Handles = (short)(GetRecordCount2() + 1);

        // The returned image shares _metaObjectList with this recorder, and Header is the object
        // at index 0.
        return new EmfImage()
        {
            Header = (EmfMetafileHeader)_metaObjectList[0],
            Records = _metaObjectList,
        };
    }

    /// <inheritdoc />
    protected override void ReorderRecords(int[] removedIndexes)
    {
        // After objects were removed, MetaHandleRemapper renumbers the handles in the recorded
        // list using the removed indexes.
        MetaHandleRemapper.RemapPaletteHandles(_metaObjectList, removedIndexes);
    }

    /// <inheritdoc />
    protected override void InsertDeleteRecord(int index, int objectHandle)
    {
        // Inserts the delete record at the given position rather than appending it.
        _metaObjectList.Insert(index, new EmfDeleteObject() { ObjectHandle = objectHandle });
    }

    private void GetRectangleForPointsList(Point[] points, out int left, out int top, out int right, out int bottom)
    {
        // The current position seeds all four edges, so the box always includes the point drawing
        // starts from.
        left = GetX();
        top = GetY();
        right = left;
        bottom = top;
        for (int index = 0; index < points.Length; index++)
        {
            Point point = points[index];
            if (left > point.X)
            {
                left = point.X;
            }
            else if (right < point.X)
            {
                right = point.X;
            }

            if (top > point.Y)
            {
                top = point.Y;
            }
            else if (bottom < point.Y)
            {
                bottom = point.Y;
            }
        }
    }

    private void InjectEmfPlusStreamingCommandsTask()
    {
        // With more than one record, the EMF+ header goes right after the EMF header at index 1.
        // If index 1 already holds an EMF+ comment, nothing is added, so later images reuse the
        // first header. With only the header present, the comment is appended.
        bool insertAfterHeader = false;
        if (_metaObjectList.Count > 1)
        {
            if (_metaObjectList[1] is EmfCommentEmfPlus)
            {
                return;
            }

            insertAfterHeader = true;
        }

        // EMF+ header at 96 DPI in dual mode, followed by a GetDc record so that the plain EMF
        // records after it are played back by the EMF renderer.
        EmfPlusHeader emfPlusHeader = new EmfPlusHeader(new EmfPlusRecord());
        emfPlusHeader.LogicalDpiX = 96;
        emfPlusHeader.LogicalDpiY = 96;
        emfPlusHeader.DualMode = true;
        emfPlusHeader.EmfPlusFlags = 1;
        emfPlusHeader.Flags = 1;
        emfPlusHeader.VideoDisplay = true;
        emfPlusHeader.Version = _emfPlusVersion;

        EmfCommentEmfPlus emfPlusComment = new EmfCommentEmfPlus(new EmfRecord());
        emfPlusComment.Type = EmfRecordType.EMR_COMMENT;
        emfPlusComment.CommentIdentifier = EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS;
        emfPlusComment.EmfPlusRecords = new EmfPlusRecord[2];
        emfPlusComment.EmfPlusRecords[0] = emfPlusHeader;
        emfPlusComment.EmfPlusRecords[1] = new EmfPlusGetDc(new EmfPlusRecord());

        if (insertAfterHeader)
        {
            _metaObjectList.Insert(1, emfPlusComment);
        }
        else
        {
            _metaObjectList.Add(emfPlusComment);
        }

        // Makes FlushObjectTable append the matching EMF+ end-of-file comment.
        _hasEmfPlus = true;
    }

    private void EmfPlusEndMetafileTask()
    {
        // No EMF+ content was injected, so no end-of-file comment is written.
        if (!_hasEmfPlus)
        {
            return;
        }

        EmfCommentEmfPlus emfPlusComment = new EmfCommentEmfPlus(new EmfRecord());
        emfPlusComment.Type = EmfRecordType.EMR_COMMENT;
        emfPlusComment.CommentIdentifier = EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS;
        emfPlusComment.EmfPlusRecords = new EmfPlusRecord[1];
        // The closing comment holds a single EmfPlusEndOfFile record.
        emfPlusComment.EmfPlusRecords[0] = new EmfPlusEndOfFile(new EmfPlusRecord());
        _metaObjectList.Add(emfPlusComment);
    }

    /// <summary>
    /// Adds the PNG image as an extended record that draws it into the destination rectangle.
    /// </summary>
    /// <param name="pngImageAsStream">The PNG image stream.</param>
    /// <param name="destinationRectangle">The destination rectangle.</param>
    /// <returns><c>true</c> if the stream holds a PNG image and it was added; otherwise <c>false</c>.</returns>
    private bool SaveEmfPlusImageAsBitmapTask(Stream pngImageAsStream, Rectangle destinationRectangle)
    {
        // Rewinds so Image.Load reads the stream from its start.
        pngImageAsStream.Position = 0;

        Rectangle imageBounds;

        // Load the image to get the height and width of the image
        using (Image image = Image.Load(pngImageAsStream))
        {
            // Any format other than PNG returns false before any record is built.
            if (image.FileFormat != FileFormat.Png)
            {
                return false;
            }

            imageBounds = image.Bounds;
        }

        // The stream's bytes are stored unchanged as the compressed image data, with width and
        // height taken from the loaded image.
        byte[] data = ImageFormatDetector.ToByteArray(pngImageAsStream);

        EmfPlusCompressedImage compressedImage = new EmfPlusCompressedImage();
        compressedImage.CompressedImageData = data;

        // Create the bitmap
        EmfPlusBitmap bitmap = new EmfPlusBitmap();
        bitmap.Type = EmfPlusBitmapDataType.BitmapDataTypeCompressed;
        bitmap.BitmapData = compressedImage;
        bitmap.Height = imageBounds.Height;
        bitmap.Width = imageBounds.Width;
        // Stride is four bytes per pixel, so a 100-pixel-wide image gives 400.
        bitmap.Stride = imageBounds.Width * 4;
        bitmap.PixelFormat = EmfPlusPixelFormat.PixelFormatUndefined;

        // Create the image
        EmfPlusImage emfPlusImage = new EmfPlusImage();
        emfPlusImage.Type = EmfPlusImageDataType.ImageDataTypeBitmap;
        emfPlusImage.ImageData = bitmap;
        emfPlusImage.Version = _emfPlusVersion;

        // Create the object that represents the image
        EmfPlusObject emfPlusObject = new EmfPlusObject(new EmfPlusRecord());
        emfPlusObject.ObjectData = emfPlusImage;
        // The same byte id is set on the draw record below, which refers to this object.
        emfPlusObject.ObjectId = (byte)_imageObjectIndex;
        emfPlusObject.ObjectType = EmfPlusObjectType.ObjectTypeImage;

        // Call a command (EmfPlusDrawImage) to draw the image using another command (EmfPlusCommentEmfPlus)
        EmfPlusDrawImage emfPlusDrawImage = new EmfPlusDrawImage(new EmfPlusRecord());
        emfPlusDrawImage.Compressed = true;
        emfPlusDrawImage.ImageAttributesId = -1;
        // Source is the whole image in pixels; destination is the rectangle passed to
        // TryAddPngImage.
        emfPlusDrawImage.RectData = (RectangleF)destinationRectangle;
        emfPlusDrawImage.SrcRect = (RectangleF)imageBounds;
        emfPlusDrawImage.SrcUnit = EmfPlusUnitType.UnitTypePixel;
        emfPlusDrawImage.ObjectId = (byte)_imageObjectIndex;

        // Add all command to the stack
        EmfCommentEmfPlus emfPlusComment = new EmfCommentEmfPlus(new EmfRecord());
        emfPlusComment.Type = EmfRecordType.EMR_COMMENT;
        emfPlusComment.CommentIdentifier = EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS;
        // The comment carries three records: the image object definition, the draw command, and
        // GetDc to switch back to EMF playback.
        emfPlusComment.EmfPlusRecords = new EmfPlusRecord[3] { emfPlusObject, emfPlusDrawImage, new EmfPlusGetDc(new EmfPlusRecord()) };
        _metaObjectList.Add(emfPlusComment);

        // Increment the index
        _imageObjectIndex++;

        // True tells TryAddPngImage to inject the EMF+ header.
        return true;
    }

    /// <summary>
    /// Takes a float progress value; GetProgressHandler and SetProgressHandler store and return an
    /// instance of it.
    /// </summary>
    public delegate void ProgressHandler(float progress);
}
