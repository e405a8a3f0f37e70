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

/// <summary>
/// Records drawing operations as EMF records.
/// </summary>
internal sealed class EmfRecorder : MetafilePlayer
{
    /// <summary>
    /// Callback that receives a single float value.
    /// </summary>
    /// <param name="value"></param>
    public delegate void FloatCallback(float value);

    #region private cls
    /// <summary>
    /// These are the stock handles that SetPolyFillMode accepts without looking up a stored object.
    /// </summary>
    private const int NullBrushHandle = -2147483643;
    private const int NullPenHandle = -2147483640;
    private const int DcBrushHandle = -2147483630;
    private const int DcPenHandle = -2147483629;

    private readonly EmfHeaderObject header;
    private MetaObjectList records;
    private Rectangle pathBounds;
    private int currentPen;
    private int currentBrush;
    private int currentFont;
    private FloatCallback callback;
    private int imageObjectId;
    private bool emfPlusStarted;
    private readonly EmfPathWriter pathWriter;

    /// <summary>
    /// One version object is shared by the EMF+ header and by every embedded image.
    /// </summary>
    private readonly EmfPlusGraphicsVersion graphicsVersion = new EmfPlusGraphicsVersion
    {
        GraphicsVersion = EmfPlusGraphicsVersionEnum.GraphicsVersion1,
        MetafileSignature = 900097
    };
    #endregion

    #region cnt
    public EmfRecorder(Rectangle frame,
        Size device,
        Size millimeters)
    {
        // Both the path writer and the header must exist before ResetState runs, because
        // ResetState resets the writer and records the header.
        this.pathWriter = new EmfPathWriter(this);
        this.header = new EmfHeaderObject
        {
            Bounds = EmfBoundsConverter.ScaleRectangle(frame, device, millimeters),
            Frame = frame,
            Device = device,
            Millimeters = millimeters,
            RecordSignature = EmfFormatSignature.ENHMETA_SIGNATURE
        }
        ;

        ResetState();
    }
    #endregion

    #region pub mth
    /// <summary>
    /// Gets the callback.
    /// </summary>
    /// <returns></returns>
    public FloatCallback GetCallback()
    {
        return this.callback;
    }

    /// <summary>
    /// Sets the callback.
    /// </summary>
    /// <param name="aMethod">The callback delegate.</param>
    public void SetCallback(FloatCallback aMethod)
    {
        this.callback = aMethod;
    }
    #endregion

    #region MetafileGraphicsProvider

    #region ResetState

    /// <summary>
    /// Initialize the provider.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();

        this.pathWriter.Reset();
        this.emfPlusStarted = false;
        this.imageObjectId = 0;

        // Each reset starts a new list. The header object created in the constructor is reused by
        // every list.
        this.records = new MetaObjectList();

        // Create the header record
        EmfMetafileHeader vHeader = new EmfMetafileHeader
        {
            EmfHeader = this.header
        }
        ;

        // The header must be the first record, because ToEmfImage reads it from index 0.
        AddRecord(vHeader);
        // These default modes are recorded after the header on every reset, so every recording
        // starts from the same state.
        AddRecord(new EmfSetBkMode { BackgroundMode = EmfBackgroundMode.TRANSPARENT });
        AddRecord(new EmfSetTextAlign { TextAlignmentMode = EmfTextAlignmentModeFlags.TA_BASELINE });
        AddRecord(new EmfSetRop2 { Rop2Mode = WmfBinaryRasterOperation.Copypen });
        this.pathBounds = Rectangle.Empty;
        // Selections are reset on each ResetState, so a pen, brush or font chosen during an
        // earlier recording does not carry over.
        this.currentPen = -2147483641;
        this.currentBrush = Int32.MinValue;
        this.currentFont = -2147483635;
    }
    #endregion

    #region SetWindowOrigin

    /// <summary>
    /// Specifies the Windows origin.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public override void SetWindowOrigin(Int32 x, Int32 y)
    {
        AddRecord(new EmfSetWindowOrgEx { Origin = new Point(x, y) });
    }
    #endregion

    #region SetWindowExtent

    /// <summary>
    /// Sets the horizontal and vertical extents of the window for a device context.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public override void SetWindowExtent(Int32 x, Int32 y)
    {
        AddRecord(new EmfSetWindowExtEx { Extent = new Size(x, y) });
    }
    #endregion

    #region SetViewportOrigin

    /// <summary>
    /// Sets the viewport origin.
    /// </summary>
    /// <param name="x">The x-coordinate, in device units.</param>
    /// <param name="y">The y-coordinate, in device units.</param>
    /// <returns></returns>
    public override void SetViewportOrigin(Int32 x, Int32 y)
    {
        AddRecord(new EmfSetViewportOrgEx { Origin = new Point(x, y) });
    }
    #endregion

    #region SetViewportExtent

    /// <summary>
    /// Sets the horizontal and vertical extents of the viewport for a device context by using the specified values.
    /// </summary>
    /// <param name="x">The horizontal extent, in device units.</param>
    /// <param name="y">The vertical extent, in device units.</param>
    /// <returns></returns>
    public override void SetViewportExtent(Int32 x, Int32 y)
    {
        AddRecord(new EmfSetViewportExtEx { Extent = new Size(x, y) });
    }
    #endregion

    #region SetArcDirection

    /// <summary>
    /// Defines the direction in which the GDI draws arcs and rectangles.
    /// </summary>
    /// <param name="iArcDirection">The arc direction for the specified device context.</param>
    public void SetArcDirection(EmfArcDirection iArcDirection)
    {
        AddRecord(new EmfSetArcDirection { ArcDirection = iArcDirection });
    }
    #endregion

    #region MoveTo

    /// <summary>
    /// Updates the current position to the specified point.
    /// </summary>
    /// <param name="x">Specifies the x-coordinate (in logical units) of the new position.</param>
    /// <param name="y">Specifies the y-coordinate (in logical units) of the new position.</param>
    /// <returns></returns>
    public override void MoveTo(Int32 x, Int32 y)
    {
        AddRecord(new EmfMoveToEx { Offset = new Point(x, y) });
        // The tracked position seeds the bounds of later Bezier records.
        SetCurrentPosition(x, y);
    }
    #endregion

    #region LineTo

    /// <summary>
    /// Draws a line from the current position up to, but not including, the specified point using the 
    /// current pen.
    /// </summary>
    /// <param name="x">Specifies the x-coordinate (in logical units) of the point to be drawn to.</param>
    /// <param name="y">Specifies the y-coordinate (in logical units) of the point to be drawn to.</param>
    /// <returns></returns>
    public override void LineTo(Int32 x, Int32 y)
    {
        AddRecord(new EmfLineTo { Point = new Point(x, y) });
        // The end point becomes the new current position, matching what the line record does on
        // playback.
        SetCurrentPosition(x, y);
    }
    #endregion

    #region DrawArc
    /// <summary>
    /// Draws an elliptical arc.
    /// </summary>
    /// <param name="box">The bounding rectangle of the defined ellipse</param>
    /// <param name="startAngle">The angle, in degrees measured clockwise from the x-axis, 
    /// to the radial that defines the starting point of the sweep.</param>
    /// <param name="sweepAngle">The angle, in degrees measured clockwise from the startAngle parameter, to the 
    /// radial that defines the endpoint of the sweep.</param>
    /// <returns></returns>
    public override void DrawArc(Rectangle box, float startAngle, float sweepAngle)
    {
        Point Start, End;
        // EMF arc records store end points rather than angles, so the angles are turned into start
        // and end radial points first.
        ArcPointCalculator.ComputeArcPoints(
            box,
            startAngle,
            sweepAngle,
            out Start,
            out End);

        AddRecord(new EmfArc
        {
            Box = box,
            Start = Start,
            End = End
        }
        );
    }
    #endregion

    #region DrawChord

    /// <summary>
    /// Draws an elliptical arc. Unlike the DrawArc method, this method updates the current position.
    /// </summary>
    /// <param name="box">The bounding rectangle of the defined ellipse</param>
    /// <param name="startAngle">The angle, in degrees measured clockwise from the x-axis, to the radial that defines the starting point of the sweep</param>
    /// <param name="sweepAngle">The angle, in degrees measured clockwise from the startAngle parameter, to the radial that defines the endpoint of the sweep</param>
    /// <returns></returns>
    public override void DrawChord(Rectangle box, float startAngle, float sweepAngle)
    {
        Point Start, End;
        ArcPointCalculator.ComputeArcPoints(
            box,
            startAngle,
            sweepAngle,
            out Start,
            out End);

        AddRecord(new EmfArcTo { Box = box, Start = Start, End = End });
        // Because EmfArcTo draws from the current position, the position moves to the end of the
        // arc.
        SetCurrentPosition(End);
    }
    #endregion

    #region DrawEllipse

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    /// <param name="box">The bounding rectangle of the ellipse</param>
    /// <returns></returns>
    public override void DrawEllipse(Rectangle box)
    {
        AddRecord(new EmfEllipse { Box = box });
    }
    #endregion

    #region DrawPie

    /// <summary>
    /// Draws a pie-shaped, elliptical arc.
    /// </summary>
    /// <param name="box">The bounding rectangle of the defined ellipse</param>
    /// <param name="startAngle">The angle, in degrees measured clockwise from the x-axis, to the radial that defines the starting point of the sweep</param>
    /// <param name="sweepAngle">The angle, in degrees measured clockwise from the startAngle parameter, to the 
    /// radial that defines the endpoint of the sweep</param>
    /// <returns></returns>
    public override void DrawPie(
        Rectangle box,
        float startAngle,
        float sweepAngle
    )
    {
        Point Start, End;
        ArcPointCalculator.ComputeArcPoints(
            box,
            startAngle,
            sweepAngle,
            out Start,
            out End);

        AddRecord(new EmfPie
        {
            Box = box,
            Start = Start,
            End = End
        }
        );
    }
    #endregion

    #region DrawPolygon

    /// <summary>
    /// Draws a polygon consisting of two or more lorrivans connected by straight lines.
    /// </summary>
    /// <param name="points">Each specified point is the vertex for one end of a line.</param>
    /// <param name="pointsExtents">Specifies the x and y extents (the minimal bounding rectangle) 
    /// of the points.</param>
    /// <returns></returns>
    public override void DrawPolygon(Point[] points, Rectangle pointsExtents)
    {
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        // Extents that are empty are recomputed from the points, so callers may pass an empty
        // rectangle.
        if (pointsExtents.IsEmpty)
        {
            pointsExtents = GeometryHelper3.GetBoundingBox(points);
        }

        // The 16-bit record variant is used only when every edge fits in a short (-32768..32767).
        // For example, Right = 40000 selects the 32-bit EmfPolygon.
        if (((-32768) > pointsExtents.Left) || (pointsExtents.Right > 32767) ||
            ((-32768) > pointsExtents.Top) || (pointsExtents.Bottom > 32767))
        {
            AddRecord(new EmfPolygon { APoints = points, Bounds = pointsExtents });
        }
        else
        {
            AddRecord(new EmfPolygon16 { APoints = points, Bounds = pointsExtents });
        }
    }
    #endregion

    #region FillPolyPolygon

    /// <summary>
    /// Draws a series of closed polygons. Each polygon is outlined by using the current pen and filled 
    /// by using the current brush and polygon fill mode.
    /// </summary>
    /// <param name="pointsArr">The points of each polygon.</param>
    /// <param name="bounds">Specifies the x and y extents (the minimal bounding rectangle) 
    /// of the points.</param>
    /// <returns></returns>
    public override void FillPolyPolygon(Point[][] pointsArr, Rectangle bounds)
    {
        if ((pointsArr == null) || pointsArr.Length == 0)
        {
            return;
        }

        // This method has no 16-bit variant. The bounds are written as passed in, without any
        // check.
        AddRecord(new EmfPolyPolygon { APoints = pointsArr, Bounds = bounds });
    }
    #endregion

    #region DrawPolyline

    /// <summary>
    /// Creates a series of line segments by connecting the points in the specified array.
    /// </summary>
    /// <param name="points">Each specified point is the vertex for one end of a line.</param>
    /// <param name="pointsExtents">Specifies the x and y extents (the minimal bounding rectangle) 
    /// of the points.</param>
    /// <returns></returns>
    public override void DrawPolyline(Point[] points, Rectangle pointsExtents)
    {
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        if (pointsExtents.IsEmpty)
        {
            pointsExtents = GeometryHelper3.GetBoundingBox(points);
        }

        if (((-32768) > pointsExtents.Left) || (pointsExtents.Right > 32767) ||
            ((-32768) > pointsExtents.Top) || (pointsExtents.Bottom > 32767))
        {
            AddRecord(new EmfPolyline { APoints = points, Bounds = pointsExtents });
        }
        else
        {
            AddRecord(new EmfPolyline16 { APoints = points, Bounds = pointsExtents });
        }
    }
    #endregion

    #region PolylineTo
    /// <summary>
    /// Draws one or more straight lines.
    /// </summary>
    /// <param name="points">An array of points in logical coordinates. A line is drawn from 
    /// the current position to the first point, then from each point to the next one. 
    /// This method sets the current position to the ending point of the last line.</param>
    /// <param name="pointsExtents">Specifies the x and y extents (the minimal bounding rectangle) 
    /// of the points.</param>
    /// <returns></returns>
    public void PolylineTo(Point[] points, Rectangle pointsExtents)
    {
        if ((points == null) || points.Length == 0)
        {
            return;
        }

        // Unlike DrawPolygon and DrawPolyline, the extents are taken as given here and are not
        // recomputed when empty.
        if (((-32768) > pointsExtents.Left) || (pointsExtents.Right > 32767) ||
            ((-32768) > pointsExtents.Top) || (pointsExtents.Bottom > 32767))
        {
            AddRecord(new EmfPolylineTo { APoints = points, Bounds = pointsExtents });
        }
        else
        {
            AddRecord(new EmfPolylineTo16 { APoints = points, Bounds = pointsExtents });
        }

        // EMF spec says that polylineto records must update the current position (unlike polyline records)
        SetPosition(points[points.Length - 1]);
    }
    #endregion

    #region DrawBeziers

    /// <summary>
    /// Draws one or more Bezier splines.
    /// </summary>
    /// <param name="points">An array of points. The first point specifies the starting point for the spline, the 
    ///  second and third points specify the control points for the spline, and the fourth point specifies the 
    /// ending point for the spline. Subsequent points specify additional control points and endpoints for 
    /// other splines.</param>
    /// <returns></returns>
    public override void DrawBeziers(Point[] points)
    {
        // Unlike DrawLines, this does not move the current position. The position is still
        // included in the bounds.
        GetBoundsExtents(points, out int left, out int top, out int right, out int bottom);

        if (((-32768) > left) || (right > 32767) ||
            ((-32768) > top) || (bottom > 32767))
        {
            AddRecord(new EmfPolyBezier
            {
                APoints = points,
                Bounds = new Rectangle(left, top, right - left, bottom - top)
            }
        );
        }
        else
        {
            AddRecord(new EmfPolyBezier16
            {
                APoints = points,
                Bounds = new Rectangle(left, top, right - left, bottom - top)
            }
        );
        }
    }
    #endregion

    #region DrawLines

    /// <summary>
    /// Draws one or more Bezier curves from the current position.
    /// </summary>
    /// <param name="points">An array of control points and endpoints.
    /// After this method is called, the last point of the array defines the 
    /// new current position. </param>
    /// <returns></returns>
    public override void DrawLines(Point[] points)
    {
        int left, top, right, bottom;
        GetBoundsExtents(points, out left, out top, out right, out bottom);

        if (((-32768) > left) || (right > 32767) || ((-32768) > top) ||
            (bottom > 32767))
        {
            AddRecord(new EmfPolyBezierTo { APoints = points, Bounds = new Rectangle(left, top, right - left, bottom - top) });
        }
        else
        {
            AddRecord(new EmfPolyBezierTo16 { APoints = points, Bounds = new Rectangle(left, top, right - left, bottom - top) });
        }

        // Requires at least one point, because the last point becomes the new current position.
        SetCurrentPosition(points[points.Length - 1]);
    }
    #endregion

    #region BeginPath

    /// <summary>
    /// Strokes the current path.
    /// </summary>
    /// <returns></returns>
    public override void BeginPath()
    {
        // Uses the bounds from the last FillPath, or Rectangle.Empty after ResetState.
        AddRecord(new EmfStrokePath { Bounds = pathBounds });
    }
    #endregion

    #region EndPath

    /// <summary>
    /// Strokes and fills the current path.
    /// </summary>
    /// <returns></returns>
    public override void EndPath()
    {
        // Shares pathBounds with BeginPath, so both stay stale until FillPath runs again.
        AddRecord(new EmfStrokeAndFillPath { Bounds = pathBounds });
    }
    #endregion

    #region DrawRectangle

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    /// <param name="box">The bounding rectangle of the rectangle</param>
    /// <returns></returns>
    public override void DrawRectangle(Rectangle box)
    {
        AddRecord(new EmfRectangle { Box = box });
    }
    #endregion

    #region DrawStrings

    /// <summary>
    /// Draws several strings with the current font.
    /// </summary>
    /// <param name="strings">The strings.</param>
    /// <param name="points">The points.</param>
    public override void DrawStrings(string[] strings, Point[] points)
    {
        int i;
        // The handle in currentFont must refer to an EmfLogFont, which is normally selected
        // through SetPolyFillMode. Otherwise the cast throws.
        FontSpec vFont = EmfFontConverter.ToFont((EmfLogFont)this.GetObject(this.currentFont));

        // Strings and points are paired by index, so points must hold at least as many entries as
        // strings.
        var vST = new EmfText[strings.Length];
        for (i = 0; i < strings.Length; i++)
        {
            System.Drawing.SizeF vSize = vFont.MeasureString(strings[i]);

            // The measured size is truncated, not rounded. For example, 12.7 x 9.9 gives a 12 x 9
            // box.
            var vRect = new Rectangle(points[i].X, points[i].Y, (int)vSize.Width, (int)vSize.Height);
            var vET = new EmfText();

            vET.StringBuffer = strings[i];
            vET.Reference = points[i];
            vET.Rectangle = vRect;
            vST[i] = vET;
        }

        AddRecord(new EmfPolyTextOutW { WEmrText = vST });
    }
    #endregion

    #region DrawText

    /// <summary>
    /// Draws text using the currently selected font.
    /// </summary>
    /// <param name="text">The string to be drawn.</param>
    /// <param name="startPoint">The reference point, in logical units, 
    /// that the system uses to align the string.</param>
    /// <param name="angle">The text angle, in degrees.</param>
    public override void DrawText(
        string text,
        Point startPoint,
        float angle
    )
    {
        var vET = new EmfText
        {
            StringBuffer = text,
            Reference = startPoint
        }
        ;
        // This takes the currently selected font, so a font must have been selected before
        // drawing.
        var vEmrFont = (EmfLogFont)this.GetObject(this.currentFont);
        // Escapement is stored in tenths of a degree, so 12.34 degrees becomes 123. The text is
        // measured with this rotated font.
        vEmrFont.Escapement = (int)Math.Round(angle * 10);
        System.Drawing.SizeF vSize = EmfFontConverter.ToFont(vEmrFont).MeasureString(text);
        var vBounds = new Rectangle(startPoint.X, startPoint.Y, (int)vSize.Width, (int)vSize.Height);

        AddRecord(new EmfExtTextOutW()
        {
            Bounds = vBounds,
            WEmrText = vET,
            IGraphicsMode = EmfGraphicsMode.GM_COMPATIBLE,
            ExScale = 1.0f,
            EyScale = 1.0f,
        }
        );
    }
    #endregion

    #region DrawBitmap

    public override void DrawBitmap(
        WmfDeviceIndependentBitmap image,
        Rectangle sourceRectangle,
        Rectangle destinationRectangle
    )
    {
        // The record bounds are set to the destination rectangle, not the source.
        AddRecord(new EmfStretchBlt
        {
            Bounds = destinationRectangle,
            SourceBitmap = image,
            SrcRect = sourceRectangle,
            DestRect = destinationRectangle,
            Argb32BkColorSrc = -1,
            UsageSrc = EmfDibColors.DIB_RGB_COLORS,
            BitBltRasterOperation = WmfTernaryRasterOperation.SRCCOPY
        });
    }
    #endregion

    #region FillRegion

    /// <summary>
    /// Sets current clip region.
    /// </summary>
    /// <param name="region">The region.</param>
    public override void FillRegion(Region region)
    {
        // RGN_COPY replaces the current clip region rather than combining with it.
        AddRecord(new EmfExtSelectClipRgn()
        {
            RgnData = RegionConverter2.ToEmfRegionData(region),
            RegionMode = EmfRegionMode.RGN_COPY
        }
        );
    }
    #endregion

    #region SaveState

    /// <summary>
    /// Sets current clip path to the last recorded path.
    /// </summary>
    public override void SaveState()
    {
        AddRecord(new EmfSelectClipPath { RegionMode = EmfRegionMode.RGN_COPY });
    }


    #endregion

    #region RestoreState

    /// <summary>
    /// Sets the clip bounds to an empty set.
    /// </summary>
    public override void RestoreState()
    {
        // A region with zero rectangles combined with RGN_COPY leaves an empty clip set.
        AddRecord(new EmfExtSelectClipRgn
        {
            RgnData = new EmfRegionData
            {
                RegionDataHeader = new EmfRegionDataHeader
                {
                    CountRects = 0
                },
                Data = new Rectangle[0]
            },
            RegionMode = EmfRegionMode.RGN_COPY
        }
        );
    }
    #endregion

    #region SetPolyFillMode
    /// <summary>
    /// Selects an object into the device context. The new object replaces the previous 
    /// object of the same type.
    /// </summary>
    /// <param name="iObjectHandle">Index of the object to select</param>
    public override void SetPolyFillMode(int iObjectHandle)
    {
        // Stock handles are recorded without a lookup. Any other handle is looked up and routed to
        // the brush, pen or font slot by the type of the stored object. An object of another type
        // changes no slot.
        switch (iObjectHandle)
        {
            case NullBrushHandle:
            case DcBrushHandle:
                {
                    this.currentBrush = iObjectHandle;
                    break;
                }

            case NullPenHandle:
            case DcPenHandle:
                {
                    this.currentPen = iObjectHandle;
                    break;
                }

            default:
                {
                    MetaObject vMO = GetObject(iObjectHandle);
                    if ((vMO is EmfLogBrushEx) || (vMO is EmfDibObject))
                    {
                        this.currentBrush = iObjectHandle;
                    }
                    else if (vMO is EmfBasePen)
                    {
                        this.currentPen = iObjectHandle;
                    }
                    else if (vMO is EmfLogFont)
                    {
                        this.currentFont = iObjectHandle;
                    }

                    break;
                }
        }

        // The select record is written for every handle, including ones that matched no slot.
        AddRecord(new EmfSelectObject { ObjectHandle = iObjectHandle });
    }
    #endregion

    #region SetBackgroundMode

    /// <summary>
    /// Sets the limit for the length of miter joins for the specified device context.
    /// </summary>
    /// <param name="newLimit">the new miter limit.</param>
    public override void SetBackgroundMode(int newLimit)
    {
        AddRecord(new EmfSetMiterLimit { MiterLimit = newLimit });
    }
    #endregion

    #region SetWorldTransform

    public override void SetWorldTransform(Matrix matrix)
    {
        // a null matrix resets the transformation to identity
        if (matrix == null)
        {
            // A fresh Matrix is recorded so playback resets the transform.
            AddRecord(new EmfSetWorldTransform { Xform = new Matrix() });
            return;
        }

        AddRecord(new EmfSetWorldTransform { Xform = MatrixHelper3.CloneMatrix(matrix) });
    }
    #endregion

    #region ModifyWorldTransform

    public override void ModifyWorldTransform(
        Matrix matrix,
        MatrixOrder matrixOrder
    )
    {
        if (matrix != null)
        {
            // Multiplying by an identity matrix changes nothing, so it is skipped. A null matrix
            // also records nothing here, unlike SetWorldTransform.
            if (!MatrixHelper3.IsIdentity(matrix)) // no need to add identity
            {
                AddRecord(new EmfModifyWorldTransform
                {
                    Xform = MatrixHelper3.CloneMatrix(matrix),
                    ModifyWorldTransformMode = matrixOrder == MatrixOrder.Append
                        ? EmfModifyWorldTransformMode.MWT_RIGHTMULTIPLY
                        : EmfModifyWorldTransformMode.MWT_LEFTMULTIPLY
                });
            }
        }
    }
    #endregion

    #region CreateBrush
    /// <summary>
    /// Creates a logical brush that has the specified style, color, and pattern.
    /// </summary>
    /// <param name="iLogBrush">A structure that contains information about the brush.</param>
    /// <param name="ihBrush">The handle of the logical brush.</param>
    /// <returns></returns>
    public void CreateBrush(
        EmfLogBrushEx iLogBrush,
        int ihBrush
    )
    {
        AddRecord(new EmfCreateBrushIndirect { LogBrush = iLogBrush, IhBrush = ihBrush });
    }

    /// <summary>
    /// Creates a logical brush that has the pattern specified by the specified device-independent bitmap (DIB).
    /// </summary>
    /// <param name="iUsage">The color table type that was used to create the DIB.</param>
    /// <param name="imageBuffer">The bitmap used to define the brush pattern. </param>
    /// <param name="ihBrush">A 32-bit brush handle for this logical brush. </param>
    public void CreateDibPatternBrush(EmfDibColors iUsage, WmfDeviceIndependentBitmap imageBuffer, int ihBrush)
    {
        AddRecord(new EmfCreateDibPatternBrushPt { Usage = iUsage, BitmapBuffer = imageBuffer, IhBrush = ihBrush });
    }
    #endregion

    #region CreatePen

    /// <summary>
    /// Creates a logical pen based on the specified parameters.
    /// </summary>
    /// <param name="iLogPen">The pen; an extended pen produces an extended pen record.</param>
    /// <param name="ihPen">A 32-bit pen handle for this logical pen.</param>
    public void CreatePen(EmfBasePen iLogPen, int ihPen)
    {
        // An extended pen is written as EmfExtCreatePen. Every other pen is written as
        // EmfCreatePen.
        if (iLogPen is EmfLogPenEx)
        {
            AddRecord(new EmfExtCreatePen { Elp = iLogPen as EmfLogPenEx, IhPen = ihPen });
        }
        else
        {
            AddRecord(new EmfCreatePen { LogPen = iLogPen as EmfLogPen, IhPen = ihPen });
        }
    }
    #endregion

    #region CreateFont
    /// <summary>
    /// Creates a logical font that has the specified characteristics.
    /// </summary>
    /// <param name="iLogFont">The logical font.</param>
    /// <param name="ihFonts">Handle to the object.</param>
    public void CreateFont(EmfLogFont iLogFont, int ihFonts)
    {
        AddRecord(new EmfExtCreateFontIndirectW { Elw = iLogFont, IhFonts = ihFonts });
    }
    #endregion

    #region OnObjectAdded
    /// <summary>
    /// Creates an object.
    /// </summary>
    /// <param name="emfObject">The emf object.</param>
    /// <param name="index">The index.</param>
    public override void OnObjectAdded(object emfObject, int index)
    {
        // Objects of any other type produce no creation record.
        if (emfObject is EmfLogBrushEx)
        {
            this.CreateBrush((EmfLogBrushEx)emfObject, index);
        }
        else if (emfObject is EmfDibObject)
        {
            var vDIB = emfObject as EmfDibObject;
            // A DIB object is recorded as a pattern brush, using its own color usage and bitmap.
            this.CreateDibPatternBrush(vDIB.GetColorUsage(), vDIB.GetBitmap(), index);
        }
        else if (emfObject is EmfBasePen)
        {
            this.CreatePen((EmfBasePen)emfObject, index);
        }
        else if (emfObject is EmfLogFont)
        {
            this.CreateFont((EmfLogFont)emfObject, index);
        }
    }
    #endregion

    #region SetMapMode
    /// <summary>
    /// Sets the polygon fill mode for functions that fill polygons.
    /// </summary>
    /// <param name="polyFillMode">The polygon fill mode. </param>
    public override void SetMapMode(int polyFillMode)
    {
        // The integer is cast directly to the fill-mode enum, without any range check.
        AddRecord(new EmfSetPolyFillMode() { PolygonFillMode = (EmfPolygonFillMode)polyFillMode });
    }
    #endregion

    #region SetStretchMode
    /// <summary>
    /// Sets the current background color to the specified color value.
    /// </summary>
    /// <param name="color">Specifies the new background color.</param>
    public override void SetStretchMode(int color)
    {
        AddRecord(new EmfSetBkColor { Argb32Color = color });
    }
    #endregion

    #region SetBkMode
    /// <summary>
    /// Sets the background mix mode of the specified device context. 
    /// Background modes are used with text, hatched brushes, and pen styles that are not solid lines.
    /// </summary>
    /// <param name="bkMode">The background mode.</param>
    public override void SetBkMode(int bkMode)
    {
        // The integer is cast directly to the background-mode enum, without any range check.
        AddRecord(new EmfSetBkMode { BackgroundMode = (EmfBackgroundMode)bkMode });
    }
    #endregion

    #region DeleteObject

    /// <summary>
    /// Sets the text color for the specified device context to the specified 
    /// color.
    /// </summary>
    /// <param name="textColor">text color</param>
    /// <returns></returns>
    public override void DeleteObject(int textColor)
    {
        AddRecord(new EmfSetTextColor { Argb32Color = textColor });
    }

    #endregion

    #region FillPath

    /// <summary>
    /// Records the bounds of the path.
    /// </summary>
    /// <param name="graphicsPath">The graphics path.</param>
    public override void FillPath(GraphicsPath graphicsPath)
    {
        RectangleF vBounds;
        // Only the path bounds are kept. The writer is reset straight away so the next path starts
        // empty.
        pathWriter.ConvertPath(graphicsPath, out vBounds);
        pathWriter.Reset();
        // These bounds are reused by every later BeginPath and EndPath record, until the next
        // FillPath or ResetState.
        pathBounds = RectangleConversions.ToRectangle(vBounds);
    }
    #endregion

    #region CloseFigure

    /// <summary>
    /// Saves the state of the device context (DC) by copying data describing selected objects 
    /// and graphic modes to a context stack.
    /// </summary>
    /// <returns></returns>
    public override void CloseFigure()
    {
        AddRecord(new EmfSaveDc());
    }
    #endregion

    #region StrokePath

    /// <summary>
    /// Restores a device context (DC) to the most recently saved state.
    /// </summary>
    public override void StrokePath()
    {
        // SavedDc -1 restores the state saved by the most recent EmfSaveDc, which CloseFigure
        // writes.
        AddRecord(new EmfRestoreDc { SavedDc = -1 });
    }
    #endregion

    #region CloseFigure2
    /// <summary>
    /// A figure is a collection of series of lines and curves.
    /// The method closes the figure by adding a line from the last point to the start point 
    /// of the figure.
    /// </summary>
    public void CloseFigure2()
    {
        AddRecord(new EmfCloseFigure());
    }
    #endregion

    /// <summary>
    /// Returns the number of records.
    /// </summary>
    public override int GetRecordCount()
    {
        return (this.records.Count);
    }

    /// <summary>
    /// Adds the specified record.
    /// </summary>
    /// <param name="re">The record.</param>
    public void AddRecord(EmfRecord re)
    {
        this.records.Add(re);
    }

    /// <summary>
    /// Finishes the record list with the end-of-file records.
    /// </summary>
    public override void ReorderObjects()
    {
        // Order matters here. The EMF+ end comment must come before EmfEof, and EmfEof must be in
        // the list before base.ReorderObjects inserts delete records by index.
        EndEmfPlus();
        AddRecord(new EmfEof());
        base.ReorderObjects();
    }

    #region TryDrawImage

    /// <summary>
    /// Draws a PNG image from the stream into the destination rectangle.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="screenBounds">The screen bounds.</param>
    /// <returns><c>true</c> if the image was recorded; otherwise <c>false</c>.</returns>
    public override bool TryDrawImage(
        Stream stream,
        Rectangle screenBounds
    )
    {
        // The image comment is appended first and the EMF+ header inserted after it. On a failed
        // embed, no header is added and no EMF+ end record is written later.
        if (DrawImageIntoStreamInternal(stream, screenBounds))
        {
            StartEmfPlus();

            return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <returns></returns>
    public EmfImage ToEmfImage()
    {
        // Index 0 always holds the header: ResetState adds it first and StartEmfPlus inserts only
        // at index 1.
        var vHeader = (EmfMetafileHeader)this.records[0];
        // Both counts are cast to short. A count above 32767 does not fit and wraps to a negative
        // number.
        vHeader.EmfHeader.Records = (short)this.records.Count;
        // Handles is one more than the object count.
        vHeader.EmfHeader.Handles = (short)(GetObjectCount() + 1);

        return new EmfImage
        {
            Header = (EmfMetafileHeader)this.records[0],
            Records = this.records
        };
    }
    #endregion

    #region ISaveableFormatCreator

    protected override void ApplyHandleMap(int[] aHandles)
    {
        // Handles in every recorded record are remapped through aHandles.
        HandleRemapper.RemapPaletteHandles(this.records, aHandles);
    }

    protected override void RelocateObject(int aIndex, int aObjectMFIndex)
    {
        // The delete record is inserted at the given index, so any record indexes after it move up
        // by one.
        this.records.Insert(aIndex, new EmfDeleteObject { ObjectHandle = aObjectMFIndex });
    }

    #endregion

    #region private mth

    /// <summary>
    /// Bounds start at the current position, not at the first point, because the "to" records draw
    /// from there. For example, with the position at (0,0) and points (10,5) and (20,-3), this
    /// gives left 0, top -3, right 20, bottom 5. That becomes Rectangle(0,-3,20,8).
    /// </summary>
    private void GetBoundsExtents(Point[] points,
        out int left,
        out int top,
        out int right,
        out int bottom
    )
    {
        left = GetPositionX();
        top = GetPositionY();

        right = left;
        bottom = top;

        // With an empty array, the result is the current position with zero width and height.
        for (int i = 0; i < points.Length; i++)
        {
            Point vPoint = points[i];

            // Using else-if is enough, because left <= right and top <= bottom hold throughout. A
            // single value cannot be both below left and above right.
            if (left > vPoint.X)
            {
                left = vPoint.X;
            }
            else if (right < vPoint.X)
            {
                right = vPoint.X;
            }

            if (top > vPoint.Y)
            {
                top = vPoint.Y;
            }
            else if (bottom < vPoint.Y)
            {
                bottom = vPoint.Y;
            }
        }
    }


    /// <summary>
    /// Keeps one EMF+ header comment at index 1, directly after the EMF header. Once it is there,
    /// later calls return at once, so several images still produce only one header. With only the
    /// header recorded (Count 1), Add also lands at index 1. With Count 5 and no comment at index
    /// 1, Insert shifts the other four records down by one.
    /// </summary>
    private void StartEmfPlus()
    {
        bool vInsert = false;
        if (this.records.Count > 1)
        {
            // ResetState fills index 1 with a background-mode record, so an EmfCommentEmfPlus at
            // index 1 can only be a header placed by an earlier call.
            if (this.records[1] is EmfCommentEmfPlus)
            {
                return;
            }

            vInsert = true;
        }

        var vPlusHeader = new EmfPlusHeader(new EmfPlusRecord())
        {
            LogicalDpiX = 96,
            LogicalDpiY = 96,
            DualMode = true,
            EmfPlusFlags = 1,
            Flags = 1,
            VideoDisplay = true,
            Version = graphicsVersion
        };

        var vComment = new EmfCommentEmfPlus(new EmfRecord())
        {
            Type = EmfRecordType.EMR_COMMENT,
            CommentIdentifier = EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS,
            EmfPlusRecords = new EmfPlusRecord[]
            {
                vPlusHeader,
                new EmfPlusGetDc(new EmfPlusRecord())
            }
        };

        if (vInsert)
        {
            this.records.Insert(1, vComment);
        }
        else
        {
            this.records.Add(vComment);
        }

        this.emfPlusStarted = true;
    }

    private void EndEmfPlus()
    {
        // The EMF+ end-of-file comment is written only when an image has actually been embedded.
        if (!this.emfPlusStarted)
        {
            return;
        }

        this.records.Add(new EmfCommentEmfPlus(new EmfRecord())
        {
            Type = EmfRecordType.EMR_COMMENT,
            CommentIdentifier = EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS,
            EmfPlusRecords = new EmfPlusRecord[]
            {
                new EmfPlusEndOfFile(new EmfPlusRecord())
            }
        }
        );
    }

    private bool DrawImageIntoStreamInternal(
        Stream stream,
        Rectangle dest
    )
    {
        // Rewound so Image.Load reads the stream from its start, whatever was read before.
        stream.Position = 0;
        Rectangle vSrcBounds;

        using (var vImage = Image.Load(stream))
        {
            // Only PNG data is embedded. For any other format, nothing is recorded and false is
            // returned.
            if (vImage.FileFormat != FileFormat.Png)
            {
                return false;
            }

            vSrcBounds = vImage.Bounds;
        }

        var vComImage = new EmfPlusCompressedImage
        {
            CompressedImageData = ImageDataReader.ReadAllBytes(stream)
        }
        ;
        var vBitmap = new EmfPlusBitmap
        {
            Type = EmfPlusBitmapDataType.BitmapDataTypeCompressed,
            BitmapData = vComImage,
            Height = vSrcBounds.Height,
            Width = vSrcBounds.Width,
            Stride = vSrcBounds.Width << 2,
            PixelFormat = EmfPlusPixelFormat.PixelFormatUndefined
        }
        ;
        var vEmfImage = new EmfPlusImage
        {
            Type = EmfPlusImageDataType.ImageDataTypeBitmap,
            ImageData = vBitmap,
            Version = graphicsVersion
        }
        ;
        var vImageObject = new EmfPlusObject(new EmfPlusRecord())
        {
            ObjectData = vEmfImage,
            ObjectId = (byte)imageObjectId,
            ObjectType = EmfPlusObjectType.ObjectTypeImage
        }
        ;

        var vPlusDrawImage = new EmfPlusDrawImage(new EmfPlusRecord())
        {
            Compressed = true,
            ImageAttributesId = -1,
            RectData = (RectangleF)dest,
            SrcRect = (RectangleF)vSrcBounds,
            SrcUnit = EmfPlusUnitType.UnitTypePixel,
            ObjectId = (byte)imageObjectId
        }
        ;

        var vComment = new EmfCommentEmfPlus(new EmfRecord())
        {
            Type = EmfRecordType.EMR_COMMENT,
            CommentIdentifier = EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS,
            EmfPlusRecords = new EmfPlusRecord[]
        {
            vImageObject, vPlusDrawImage,
            new EmfPlusGetDc(new EmfPlusRecord())
        }
        }
    ;

        this.records.Add(vComment);

        // Advanced only after a successful embed, so each embedded image gets its own object id.
        imageObjectId++;
        return true;
    }

    #endregion
}
