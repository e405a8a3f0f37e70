/*
 * Replays parsed EMF records onto a BitmapRenderer one at a time. Each record type becomes a
 * renderer call or a change to the renderer's current graphics state or object table. EMF+ records
 * embedded in EMR_COMMENT records go to an EmfPlusRecordRenderer, which draws into the root
 * container of a shared EmfPlusRenderer. That container is later taken back, given the current
 * world transform, and appended to the bitmap renderer as a canvas. The render mode, the metafile
 * data type and the usingEmfPlus flag together decide which plain records are skipped while EMF+
 * drawing is active.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.ImageOptions;
using System;
using System.Drawing.Drawing2D;
using Point = SelneNo.Point;
using Rectangle = SelneNo.Rectangle;

/// <summary>
/// State such as the render mode, the EMF+ flags and the record counter lives in fields and carries
/// over from one PlayRecord call to the next. Records of one metafile must therefore be played
/// through the same instance, in file order.
/// </summary>
internal sealed class EmfRecordPlayer
{
    /// <summary>
    /// Bit tested in the current TextAlignMode by UpdateTextReferenceIfAutoMode; with value 1 it is
    /// the lowest bit of the mode.
    /// </summary>
    private const int TextAlignUpdateCurrentPosition = 1;

    /// <summary>
    /// Read through IsDualRender, and passed to each EmfPlusRecordRenderer and to PolyDraw; it
    /// changes only through SetDualRender.
    /// </summary>
    private bool isDualRender;
    private readonly EmfMetafileHeader emfHeader;
    /// <summary>
    /// Target of every plain EMF drawing call, state change and object-table operation, and the
    /// place where finished EMF+ containers are appended.
    /// </summary>
    private readonly BitmapRenderer renderer;
    /// <summary>
    /// Created over the same BitmapRenderer, so EMF+ output and plain EMF output end up on one
    /// target. Its root container is the state shared between the comment case and the EMR_EOF
    /// case.
    /// </summary>
    private readonly EmfPlusRenderer emfPlusRenderer;
    private readonly EmfPlusMetafileDataType emfPlusDataType;
    /// <summary>
    /// Handed unchanged to every EmfPlusRecordRenderer created for an EMF+ comment.
    /// </summary>
    private VectorRasterizationOptions rasterizationOptions;
    /// <summary>
    /// Set when an EMF+ comment is met outside EmfOnly mode. Cleared when the EMF+ parser throws,
    /// or reports a device context request or end of file. While it is set, plain records are
    /// skipped unless the mode is EmfOnly or Dual.
    /// </summary>
    private bool usingEmfPlus;
    private bool usingEmfPlusWasHere;
    /// <summary>
    /// Takes the parser's IsDualMode result after a successful EMF+ render, and is cleared when
    /// rendering throws.
    /// </summary>
    private bool isEmfPlusValid;
    /// <summary>
    /// Starts as the options' RenderMode when the options are EmfRasterizationOptions, otherwise
    /// the enum default. PlayRecord may overwrite it with EmfOnly, and that switch persists for all
    /// later records.
    /// </summary>
    private EmfRenderMode emfRenderMode;
    /// <summary>
    /// Starts at -1 so the first PlayRecord call raises it to index 0. Each EmfPlusRecordRenderer
    /// receives the index of the comment record that carries it.
    /// </summary>
    private int _recordsCounter = -1;
    /// <summary>
    /// Only the EmfRasterizationOptions subtype carries a render mode; for any other options type
    /// emfRenderMode keeps its default value.
    /// </summary>
    public EmfRecordPlayer(EmfMetafileHeader emfHeader, BitmapRenderer renderer, EmfPlusMetafileDataType emfPlusDataType, VectorRasterizationOptions newRasterizationOptions, IProgressSource2 progressSource)
    {
        this.emfHeader = emfHeader;
        this.renderer = renderer;
        emfPlusRenderer = new EmfPlusRenderer(renderer, progressSource);
        this.emfPlusDataType = emfPlusDataType;
        this.rasterizationOptions = newRasterizationOptions;
        if (newRasterizationOptions is EmfRasterizationOptions)
            emfRenderMode = ((EmfRasterizationOptions)newRasterizationOptions).RenderMode;
    }

    /// <summary>
    /// Reports the flag last given to SetDualRender, false until then.
    /// </summary>
    public bool IsDualRender()
    {
        return isDualRender;
    }

    /// <summary>
    /// Besides storing the flag, pausing the EMF+ renderer whenever dual rendering is on keeps the
    /// two flags in step.
    /// </summary>
    public void SetDualRender(bool dualRender)
    {
        isDualRender = dualRender;
        emfPlusRenderer.SetIsPaused(dualRender);
    }

    /// <summary>
    /// Plays the list in enumeration order with the same mode-switch flag for each record. Because
    /// state carries over, the order of records matters.
    /// </summary>
    public void PlayRecords(MetaObjectList records, bool canSwitchRenderModeToEmf)
    {
        // The foreach casts each element to EmfRecord, so an element of another type throws
        // InvalidCastException.
        foreach (EmfRecord record in records)
        {
            this.PlayRecord(record, canSwitchRenderModeToEmf);
        }
    }

    /// <summary>
    /// Applies a single record. It first settles the render mode and advances the record counter,
    /// then drops records that the current mode filters out. Finally it switches on the record
    /// type; record types with no case leave the record unused.
    /// </summary>
    public void PlayRecord(EmfRecord record, bool canSwitchRenderModeToEmf)
    {
        // An EmfPlusOnly mode is never overridden; any other mode becomes EmfOnly once a caller
        // allows the switch, and stays EmfOnly for later calls.
        if (canSwitchRenderModeToEmf && emfRenderMode != EmfRenderMode.EmfPlusOnly)
            emfRenderMode = EmfRenderMode.EmfOnly;
        _recordsCounter++;
        EmfRecordType recordType = record.Type;
        // In the dual data type every plain record except EMR_COMMENT and EMR_EOF is skipped, so
        // only the embedded EMF+ stream is drawn; the EmfOnly and Dual modes skip none. The
        // counter above has already been advanced, so skipped records still take an index.
        if (emfPlusDataType == EmfPlusMetafileDataType.MetafileDataTypeEmfPlusDual && recordType != EmfRecordType.EMR_COMMENT && recordType != EmfRecordType.EMR_EOF && this.emfRenderMode != EmfRenderMode.EmfOnly && this.emfRenderMode != EmfRenderMode.Dual)
            return;
        // While an EMF+ stream is open, only further EMF+ comments get through, so plain records
        // in between are not drawn twice. EmfOnly and Dual modes let everything through.
        if (usingEmfPlus && record is not EmfCommentEmfPlus && this.emfRenderMode != EmfRenderMode.EmfOnly && this.emfRenderMode != EmfRenderMode.Dual)
            return;
        // Each case casts the record to the class matching its type, so a record whose Type does
        // not match its class throws InvalidCastException here.
        switch (recordType)
        {
            case EmfRecordType.EMR_ALPHABLEND:
                EmfAlphaBlend header = (EmfAlphaBlend)record;
                // Usages other than DIB_RGB_COLORS and DIB_PAL_COLORS leave the record undrawn.
                if (header.UsageSrc != EmfDibColors.DIB_RGB_COLORS &&
                    header.UsageSrc != EmfDibColors.DIB_PAL_COLORS)
                    break;
                // Destination and source rectangles are built as x, y, width, height from the
                // record's dest and src fields.
                var targetRect = new Rectangle(header.XDest, header.YDest, header.CxDest, header.CyDest);
                var sourceRect = new Rectangle(header.XSrc, header.YSrc, header.CxSrc, header.CySrc);
                renderer.PlayAlphaBlend(header.SourceBitmap, targetRect, sourceRect, header.XformSr,
                    header.BlendFunction,
                    header.BkSrcArgb32Color);
                break;
            case EmfRecordType.EMR_BITBLT:
                EmfBitBlt bitBltRecord = (EmfBitBlt)record;
                renderer.PlayBitBlt(bitBltRecord.SourceBitmap, bitBltRecord.XDest, bitBltRecord.YDest,
                    bitBltRecord.CxDest, bitBltRecord.CyDest, bitBltRecord.BitBltRasterOperation,
                    bitBltRecord.XSrc,
                    bitBltRecord.YSrc, bitBltRecord.XformSrc, bitBltRecord.BkSrcArgb32Color,
                    bitBltRecord.UsageSrc);
                break;
            case EmfRecordType.EMR_STRETCHBLT:
                EmfStretchBlt stretchBltRecord = (EmfStretchBlt)record;
                // A record without a source bitmap draws nothing.
                if (stretchBltRecord.SourceBitmap == null)
                    break;
                // Destination position and size are converted with GeometryConverter2.ToDrawing
                // before being passed to PlayDibBitBlt.
                var bitBltOffset = GeometryConverter2.ToDrawing(new PointF(stretchBltRecord.XDest, stretchBltRecord.YDest));
                var bitBltSize = GeometryConverter2.ToDrawing(new SizeF(stretchBltRecord.CxDest, stretchBltRecord.CyDest));
                renderer.PlayDibBitBlt(stretchBltRecord.SourceBitmap, bitBltOffset, bitBltSize,
                    stretchBltRecord.BitBltRasterOperation);
                break;
            case EmfRecordType.EMR_STRETCHDIBITS:
                var stretchDiBits = (EmfStretchDiBits)record;
                // The source rectangle is built directly as a System.Drawing.Rectangle, while
                // destination offset and size go through GeometryConverter2.
                var sourceBitMapRect = new System.Drawing.Rectangle(stretchDiBits.XSrc, stretchDiBits.YSrc,
                    stretchDiBits.CxSrc, stretchDiBits.CySrc);
                var destBitMapOffset = GeometryConverter2.ToDrawing(new PointF(stretchDiBits.XDest, stretchDiBits.YDest));
                var destBitMapSize = GeometryConverter2.ToDrawing(new SizeF(stretchDiBits.CxDest, stretchDiBits.CyDest));
                renderer.PlayStretchDibBits(stretchDiBits.SourceBitmap, sourceBitMapRect, destBitMapOffset, destBitMapSize,
                   stretchDiBits.BitBltRasterOperation);
                break;
            // Clip records change the renderer's clip: rectangles are excluded or intersected,
            // regions are selected with the record's mode, the clip is offset, or the current path
            // becomes the clip.
            case EmfRecordType.EMR_EXCLUDECLIPRECT:
                EmfExcludeClipRect excludeClipRectRecord = (EmfExcludeClipRect)record;
                renderer.ExcludeClipRect(excludeClipRectRecord.Clip);
                break;
            case EmfRecordType.EMR_EXTSELECTCLIPRGN:
                EmfExtSelectClipRgn extSelectClipRgnRecord = (EmfExtSelectClipRgn)record;
                renderer.SetClipRegion(extSelectClipRgnRecord.RegionMode, extSelectClipRgnRecord.RgnData);
                break;
            case EmfRecordType.EMR_INTERSECTCLIPRECT:
                EmfIntersectClipRect intersectClipRectRecord = (EmfIntersectClipRect)record;
                renderer.IntersectClipRect(intersectClipRectRecord.Clip);
                break;
            case EmfRecordType.EMR_OFFSETCLIPRGN:
                EmfOffsetClipRgn offsetClipRgnRecord = (EmfOffsetClipRgn)record;
                renderer.OffsetClip(offsetClipRgnRecord.Offset.X, offsetClipRgnRecord.Offset.Y);
                break;
            case EmfRecordType.EMR_SELECTCLIPPATH:
                EmfSelectClipPath selectClipPathRecord = (EmfSelectClipPath)record;
                renderer.SelectClipPath(selectClipPathRecord.RegionMode);
                break;
            case EmfRecordType.EMR_SETMETARGN:
                // EMR_SETMETARGN is handled by resetting the renderer's clip.
                renderer.ResetClip();
                break;
            case EmfRecordType.EMR_COMMENT:
                EmfCommentRecordType comment = (EmfCommentRecordType)record;
                switch (comment.CommentIdentifier)
                {
                    case EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS:
                        if (comment.CommentIdentifier == EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS &&
                            this.emfRenderMode != EmfRenderMode.EmfOnly)
                        {
                            // The flag is raised before the empty check, so a comment with no EMF+
                            // records still makes later plain records be skipped.
                            usingEmfPlus = true;
                            EmfCommentEmfPlus emfPlusComment = (EmfCommentEmfPlus)comment;
                            if (emfPlusComment.EmfPlusRecords == null ||
                                emfPlusComment.EmfPlusRecords.Length == 0)
                                break;
                            // The root container must exist before the parser draws into the
                            // shared EmfPlusRenderer.
                            emfPlusRenderer.EnsureRootContainer();
                            // The parser gets this comment's record index, the shared
                            // EmfPlusRenderer and the current dual flag, so EMF+ state carries
                            // over between comments.
                            EmfPlusRecordRenderer parser = new EmfPlusRecordRenderer(
                                emfPlusComment.EmfPlusRecords, _recordsCounter, emfPlusRenderer,
                                IsDualRender(), rasterizationOptions);
                            try
                            {
                                parser.Render();
                                isEmfPlusValid = parser.IsDualMode();
                            }
                            catch
                            {
                                // On any exception, the partly built root container is taken away,
                                // and playback falls back to plain EMF records by clearing both
                                // flags.
                                emfPlusRenderer.TakeRootContainer();
                                usingEmfPlus = false;
                                isEmfPlusValid = false;
                            }
                            // The container is composited only when the EMF+ stream hands control
                            // back (device context request) or ends. Otherwise it stays open for
                            // the next EMF+ comment.
                            if (!(parser.IsDeviceContextRequested() || parser.IsEndOfFile()))
                                break;
                            usingEmfPlus = false;

                            // Taking the root container detaches it from the EmfPlusRenderer; an
                            // empty one is dropped.
                            var restored = emfPlusRenderer.TakeRootContainer();
                            if (restored.ChildCount() <= 0)
                                break;
                            // A container without its own transform gets an identity matrix so the
                            // multiplication below has something to act on.
                            if (restored.RenderTransform == null)
                                restored.SetRenderTransform(new TransformMatrix());
                            // MatrixOrder.Append applies the EMF world transform after the
                            // container's own transform, placing the EMF+ drawing in the current
                            // EMF coordinate space.
                            restored.RenderTransform.Multiply(renderer.CurrentState().GetWorldTransform(),
                                MatrixOrder.Append);
                            renderer.AppendCanvas(restored);
                            break;
                        }
                        break;
                    default:
                        break;
                }
                break;
            case EmfRecordType.EMR_EOF:
                EmfEof eof = (EmfEof)record;
                // The palette entries carried by EMR_EOF become the current state's palette.
                EmfLogPalette palette = new EmfLogPalette();
                palette.PaletteArgb32Entries = eof.PaletteArgb32Entries;
                renderer.CurrentState().Palette = palette;
                // Any EMF+ container still open when the file ends is composited here, using the
                // same transform steps as the comment case. A null or empty container is skipped.
                var lastState = emfPlusRenderer.TakeRootContainer();
                if (lastState == null || lastState.ChildCount() <= 0)
                    break;
                if (lastState.RenderTransform == null)
                    lastState.SetRenderTransform(new TransformMatrix());
                lastState.RenderTransform.Multiply(renderer.CurrentState().GetWorldTransform(),
                    MatrixOrder.Append);
                renderer.AppendCanvas(lastState);
                break;
            case EmfRecordType.EMR_ANGLEARC:
                var angleArcRecord = (EmfAngleArc)record;
                // The angle arc's ellipse bounds are the square around the centre, for example
                // centre (100, 50) and radius 20 give x 80, y 30, width 40, height 40.
                var arcEllipseBounds = new Rectangle(
                    angleArcRecord.Center.X - angleArcRecord.Radius,
                    angleArcRecord.Center.Y - angleArcRecord.Radius,
                    angleArcRecord.Radius * 2,
                    angleArcRecord.Radius * 2);
                renderer.AddArc((RectangleF)arcEllipseBounds, angleArcRecord.StartAngle,
                    angleArcRecord.SweepAngle);
                break;
            case EmfRecordType.EMR_ARC:
                var arcRecord = (EmfArc)record;
                renderer.AddArc(arcRecord.Box, arcRecord.Start, arcRecord.End);
                break;
            case EmfRecordType.EMR_ARCTO:
                var arcToRecord = (EmfArcTo)record;
                // After the arc is added, the current position moves to the record's End point, so
                // a following LINETO or ...TO record starts from there.
                Point currentEndPoint = arcToRecord.End;
                renderer.AddArc(arcToRecord.Box, arcToRecord.Start, currentEndPoint);
                renderer.GetState().SetOrigin((PointF)currentEndPoint);
                break;
            case EmfRecordType.EMR_CHORD:
                var chordRecord = (EmfChord)record;
                renderer.AddPie(chordRecord.Box, chordRecord.Start, chordRecord.End);
                break;
            case EmfRecordType.EMR_ELLIPSE:
                var ellipseRecord = (EmfEllipse)record;
                renderer.AddEllipse((RectangleF)ellipseRecord.Box);
                break;
            case EmfRecordType.EMR_EXTTEXTOUTA:
                var extTextOutARecord = (EmfExtTextOutA)record;
                EmfText text = extTextOutARecord.AEmrText;
                // Both ANSI and wide text first get a reference point from their bounds when the
                // conditions in UpdateTextReferenceIfAutoMode hold.
                this.UpdateTextReferenceIfAutoMode(extTextOutARecord.Bounds, text);
                renderer.ExtTextOut(text, extTextOutARecord.IGraphicsMode, extTextOutARecord.ExScale,
                    extTextOutARecord.EyScale);
                break;
            case EmfRecordType.EMR_EXTTEXTOUTW:
                var extTextOutWRecord = (EmfExtTextOutW)record;
                EmfText textW = extTextOutWRecord.WEmrText;
                this.UpdateTextReferenceIfAutoMode(extTextOutWRecord.Bounds, textW);
                renderer.ExtTextOut(textW, extTextOutWRecord.IGraphicsMode, extTextOutWRecord.ExScale,
                    extTextOutWRecord.EyScale);
                break;
            case EmfRecordType.EMR_FILLPATH:
                renderer.FinishOutlinePath();
                break;
            case EmfRecordType.EMR_FILLRGN:
                var fillRgnRecord = (EmfFillRgn)record;
                renderer.SelectClipRegion(fillRgnRecord.RgnData, fillRgnRecord.IhBrush);
                break;
            case EmfRecordType.EMR_FRAMERGN:
                var frameRgnRecord = (EmfFrameRgn)record;
                renderer.AddRegionOutline(frameRgnRecord.Width, frameRgnRecord.Height, frameRgnRecord.RgnData,
                    frameRgnRecord.IhBrush);
                break;
            case EmfRecordType.EMR_LINETO:
                EmfLineTo lineToRecord = (EmfLineTo)record;
                // Draws from the current position to the record's point and then makes that point
                // the new current position. For example, origin (5, 5) and point (20, 5) add a
                // line (5, 5)-(20, 5) and leave the origin at (20, 5).
                var currentPosition = renderer.GetState().GetOrigin();
                var destPoint = (PointF)lineToRecord.Point;
                renderer.AddLine(currentPosition, destPoint);
                renderer.GetState().SetOrigin(destPoint);
                break;
            case EmfRecordType.EMR_PAINTRGN:
                var paintRgnRecord = (EmfPaintRgn)record;
                renderer.AddRectsToPath(paintRgnRecord.RgnData);
                break;
            case EmfRecordType.EMR_PIE:
                var pieRecord = (EmfPie)record;
                renderer.AddFilledPie(pieRecord.Box, pieRecord.Start, pieRecord.End);
                break;
            case EmfRecordType.EMR_POLYBEZIER:
                var polyBezierRecord = (EmfPolyBezier)record;
                var bezierPoints = GeometryConverter.ToPointFArray(polyBezierRecord.APoints);
                renderer.AddPolygon(bezierPoints);
                break;
            case EmfRecordType.EMR_POLYBEZIER16:
                var polyBezier16Record = (EmfPolyBezier16)record;
                var bezierPoints16 = GeometryConverter.ToPointFArray(polyBezier16Record.APoints);
                renderer.AddPolygon(bezierPoints16);
                break;
            case EmfRecordType.EMR_POLYBEZIERTO:
                // The current position is put in front of the record's points, so the drawn shape
                // starts where the last drawing record ended. The last point then becomes the new
                // current position.
                var points = PointConverter.PrependPoint(
                    ((EmfPolyBezierTo)record).APoints, renderer.GetState().GetOrigin());
                renderer.AddPolygon(points);
                renderer.GetState().SetOrigin(points[points.Length - 1]);
                break;
            case EmfRecordType.EMR_POLYBEZIERTO16:
                var points16 = PointConverter.PrependPoint(((EmfPolyBezierTo16)record).APoints,
                    renderer.GetState().GetOrigin());
                renderer.AddPolygon(points16);
                renderer.GetState().SetOrigin(points16[points16.Length - 1]);
                break;
            case EmfRecordType.EMR_POLYDRAW:
                var polyDrawRecord = (EmfPolyDraw)record;
                var polyDrawPoints = GeometryConverter.ToPointFArray(polyDrawRecord.APoints);
                // PolyDraw gets the points together with their per-point type bytes and the
                // current dual flag.
                renderer.PolyDraw(polyDrawPoints, polyDrawRecord.AbTypes,
                    IsDualRender());
                break;
            case EmfRecordType.EMR_POLYDRAW16:
                var polyDrawRecord16 = (EmfPolyDraw16)record;
                var polyDrawPoints16 = GeometryConverter.ToPointFArray(polyDrawRecord16.APoints);
                renderer.PolyDraw(polyDrawPoints16, polyDrawRecord16.AbTypes,
                    IsDualRender());
                break;
            case EmfRecordType.EMR_POLYGON:
                var polygonRecord = (EmfPolygon)record;
                var polygonPoints = GeometryConverter.ToPointFArray(polygonRecord.APoints);
                renderer.AddCurve(polygonPoints);
                break;
            case EmfRecordType.EMR_POLYGON16:
                var polygonRecord16 = (EmfPolygon16)record;
                var polygonPoints16 = GeometryConverter.ToPointFArray(polygonRecord16.APoints);
                renderer.AddCurve(polygonPoints16);
                break;
            case EmfRecordType.EMR_POLYLINE:
                var polyLineRecord = (EmfPolyline)record;
                var polyLinePoints = GeometryConverter.ToPointFArray(polyLineRecord.APoints);
                renderer.AddPolyline(polyLinePoints);
                break;
            case EmfRecordType.EMR_POLYLINE16:
                var polyLineRecord16 = (EmfPolyline16)record;
                var polyLinePoints16 = GeometryConverter.ToPointFArray(polyLineRecord16.APoints);
                renderer.AddPolyline(polyLinePoints16);
                break;
            case EmfRecordType.EMR_POLYLINETO:
                var polyLineToRecord = (EmfPolylineTo)record;
                // Same pattern as the PolyBezierTo cases: origin (0, 0) and points (10, 0), (10,
                // 10) give the polyline (0, 0), (10, 0), (10, 10) and leave the origin at (10,
                // 10).
                var polyLineToPoints = PointConverter.PrependPoint(
                    polyLineToRecord.APoints, renderer.GetState().GetOrigin());
                renderer.AddPolyline(polyLineToPoints);
                renderer.GetState().SetOrigin(polyLineToPoints[polyLineToPoints.Length - 1]);
                break;
            case EmfRecordType.EMR_POLYLINETO16:
                var polyLineToRecord16 = (EmfPolylineTo16)record;
                var polyLineToPoints16 = PointConverter.PrependPoint(
                    polyLineToRecord16.APoints, renderer.GetState().GetOrigin());
                renderer.AddPolyline(polyLineToPoints16);
                renderer.GetState().SetOrigin(polyLineToPoints16[polyLineToPoints16.Length - 1]);
                break;
            case EmfRecordType.EMR_POLYPOLYGON:
                var polyPolyGonRecord = (EmfPolyPolygon)record;
                // Each polygon group becomes one inner array of the jagged array, and all groups
                // are passed together in a PointGroupHolder.
                var polyPolyGonPoints = GeometryConverter.ToPointFJaggedArray(polyPolyGonRecord.APoints);
                renderer.AddCurves(new PointGroupHolder(polyPolyGonPoints));
                break;
            case EmfRecordType.EMR_POLYPOLYGON16:
                var polyPolyGonRecord16 = (EmfPolyPolygon16)record;
                var polyPolyGon16Points = GeometryConverter.ToPointFJaggedArray(polyPolyGonRecord16.APoints);
                renderer.AddCurves(new PointGroupHolder(polyPolyGon16Points));
                break;
            case EmfRecordType.EMR_POLYPOLYLINE:
                var polyPolyLineRecord = (EmfPolyPolyline)record;
                var polyPolyLinePoints = GeometryConverter.ToPointFJaggedArray(polyPolyLineRecord.APoints);
                renderer.AddPolylines(new PointGroupHolder(polyPolyLinePoints));
                break;
            case EmfRecordType.EMR_POLYPOLYLINE16:
                var polyPolyLineRecord16 = (EmfPolyPolyline16)record;
                var polyPolyLinePoints16 = GeometryConverter.ToPointFJaggedArray(polyPolyLineRecord16.APoints);
                renderer.AddPolylines(new PointGroupHolder(polyPolyLinePoints16));
                break;
            case EmfRecordType.EMR_POLYTEXTOUTA:
                var textOutARecord = (EmfPolyTextOutA)record;
                // Each text entry in the record is drawn with the record's graphics mode and scale
                // factors. Unlike EXTTEXTOUT, no reference point is derived from bounds.
                foreach (EmfText emfText in textOutARecord.AEmrText)
                {
                    renderer.ExtTextOut(emfText, textOutARecord.IGraphicsMode, textOutARecord.ExScale,
                        textOutARecord.EyScale);
                }
                break;
            case EmfRecordType.EMR_POLYTEXTOUTW:
                var textOutWRecord = (EmfPolyTextOutW)record;
                foreach (EmfText emfText in textOutWRecord.WEmrText)
                {
                    renderer.ExtTextOut(emfText, textOutWRecord.IGraphicsMode, textOutWRecord.ExScale,
                        textOutWRecord.EyScale);
                }
                break;
            case EmfRecordType.EMR_RECTANGLE:
                var rectangleRecord = (EmfRectangle)record;
                renderer.AddRectangle((RectangleF)rectangleRecord.Box);
                break;
            case EmfRecordType.EMR_ROUNDRECT:
                var roundRectRecord = (EmfRoundRect)record;
                renderer.AddRoundedRectangle((RectangleF)roundRectRecord.Box, (SizeF)roundRectRecord.Corner);
                break;
            case EmfRecordType.EMR_SETPIXELV:
                PointF setPixelVCoords = GeometryConverter.ToPointF(((EmfSetPixelV)record).Pixel);
                renderer.AddPoint(setPixelVCoords);
                break;
            case EmfRecordType.EMR_STROKEANDFILLPATH:
                renderer.ApplyFillAndStroke();
                break;
            case EmfRecordType.EMR_STROKEPATH:
                renderer.ApplyFill();
                break;
            case EmfRecordType.EMR_CREATEBRUSHINDIRECT:
                var createBrushIndirectRecord = (EmfCreateBrushIndirect)record;
                // Creation records store an object in the renderer's object table under the handle
                // index given by the record. Later SELECTOBJECT and DELETEOBJECT records refer to
                // it by that same index.
                renderer.GetObjectTable().StoreObject(createBrushIndirectRecord.IhBrush, createBrushIndirectRecord.LogBrush);
                break;
            case EmfRecordType.EMR_CREATECOLORSPACE:
                var createColorSpaceRecord = (EmfCreateColorSpace)record;
                renderer.GetObjectTable().StoreObject(createColorSpaceRecord.IhCS, createColorSpaceRecord.Lcs);
                break;
            case EmfRecordType.EMR_CREATECOLORSPACEW:
                var createColorSpaceWRecord = (EmfCreateColorSpaceW)record;
                renderer.GetObjectTable().StoreObject(createColorSpaceWRecord.IhCS, createColorSpaceWRecord.Lcs);
                break;
            case EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT:
                var crDpbpt = (EmfCreateDibPatternBrushPt)record;
                var objectTable = renderer.GetObjectTable();
                // The DIB pattern brush is stored as an EmfDibObject carrying the colour usage and
                // the bitmap buffer, not as the raw record data.
                var dibObject = new EmfDibObject();
                dibObject.SetColorUsage(crDpbpt.Usage);
                dibObject.SetBitmap(crDpbpt.BitmapBuffer);
                objectTable.StoreObject(crDpbpt.IhBrush, dibObject);
                break;
            case EmfRecordType.EMR_CREATEMONOBRUSH:
                var crMonoBrushRecord = (EmfCreateMonoBrush)record;
                renderer.GetObjectTable().StoreObject(crMonoBrushRecord.IhBrush, crMonoBrushRecord.BitmapBuffer);
                break;
            case EmfRecordType.EMR_CREATEPALETTE:
                var crPaletteRecord = (EmfCreatePalette)record;
                renderer.GetObjectTable().StoreObject(crPaletteRecord.IhPal, crPaletteRecord.LogPalette);
                break;
            case EmfRecordType.EMR_CREATEPEN:
                var crPenRecord = (EmfCreatePen)record;
                renderer.GetObjectTable().StoreObject(crPenRecord.IhPen, crPenRecord.LogPen);
                break;
            case EmfRecordType.EMR_EXTCREATEFONTINDIRECTW:
                var textRecord = (EmfExtCreateFontIndirectW)record;
                renderer.GetObjectTable().StoreObject(textRecord.IhFonts, textRecord.Elw);
                break;
            case EmfRecordType.EMR_EXTCREATEPEN:
                var extCrPenRecord = (EmfExtCreatePen)record;
                var exCrPenData = extCrPenRecord.Elp;
                // The pen's brush pattern bitmap is attached to the pen data before storing, so
                // the stored object carries both.
                exCrPenData.BrushDibPattern = extCrPenRecord.BitmapBuffer;
                renderer.GetObjectTable().StoreObject(extCrPenRecord.IhPen, exCrPenData);
                break;
            case EmfRecordType.EMR_DELETECOLORSPACE:
                var deleteCSRecord = (EmfDeleteColorSpace)record;
                renderer.GetObjectTable().DeleteObject(deleteCSRecord.IhCS);
                break;
            case EmfRecordType.EMR_DELETEOBJECT:
                var deleteObjectRecord = (EmfDeleteObject)record;
                renderer.GetObjectTable().DeleteObject(deleteObjectRecord.ObjectHandle);
                break;
            case EmfRecordType.EMR_SELECTOBJECT:
                var selectObjectRecord = (EmfSelectObject)record;
                renderer.GetObjectTable().SelectObject(selectObjectRecord.ObjectHandle);
                break;
            case EmfRecordType.EMR_SELECTPALETTE:
                var selectPaletteRecord = (EmfSelectPalette)record;
                // Palette and colour-space selection use the same SelectObject call as ordinary
                // object selection.
                renderer.GetObjectTable().SelectObject(selectPaletteRecord.IhPal);
                break;
            case EmfRecordType.EMR_SETCOLORSPACE:
                var setColorSpaceRecord = (EmfSetColorSpace)record;
                renderer.GetObjectTable().SelectObject(setColorSpaceRecord.IhCS);
                break;
            case EmfRecordType.EMR_SETPALETTEENTRIES:
                var setPaletteRecord = (EmfSetPaletteEntries)record;
                // The explicit cast throws InvalidCastException if the object stored under the
                // handle is not an EmfLogPalette.
                var pal = (EmfLogPalette)renderer.GetObjectTable().GetObject(setPaletteRecord.IhPal);
                var arrayToCopy = setPaletteRecord.Argb32PalEntries;
                var arrayToPasteIn = pal.PaletteArgb32Entries;
                int start = setPaletteRecord.Start;
                int count = setPaletteRecord.NumberofEntries;
                // The range check counts palette entries: with 8 entries, start 6 and count 3 give
                // 9 > 8 and throw. Start 2 and count 3 pass.
                if (start + count > arrayToPasteIn.Length)
                    throw new EmfException("[EMR_SETPALETTEENTRIES] Trying to insert item into out of range index");
                // Buffer.BlockCopy works in bytes, so start and count are multiplied by 4 for
                // 4-byte entries. Start 2 and count 3 copy 12 bytes into the palette at byte
                // offset 8, entries 2 to 4.
                Buffer.BlockCopy(arrayToCopy, 0, arrayToPasteIn, start * 4, count * 4);
                break;
            case EmfRecordType.EMR_ABORTPATH:
                // Path records drive the renderer's temporary path: begin, abort, close the
                // current figure and complete.
                renderer.ResetTempPath();
                break;
            case EmfRecordType.EMR_BEGINPATH:
                renderer.BeginTempPath();
                break;
            case EmfRecordType.EMR_CLOSEFIGURE:
                renderer.FinishTempFigure();
                break;
            case EmfRecordType.EMR_ENDPATH:
                renderer.CompleteTempPath();
                break;
            case EmfRecordType.EMR_COLORMATCHTOTARGETW:
                var cmRecord = (EmfColorMatchToTargetW)record;
                var cmMapping = this.renderer.CurrentState().ColorMapping;
                switch (cmRecord.DwAction)
                {
                    case EmfColorSpace.CS_ENABLE:
                        // Enabling sets the flag and name before the flags check, so a
                        // non-embedded profile leaves mapping enabled and then throws
                        // NotImplementedException.
                        cmMapping.IsEnabled = true;
                        cmMapping.Name = cmRecord.Name;
                        if (cmRecord.DwFlags == EmfColorMatchToTarget.COLORMATCHTOTARGET_EMBEDDED)
                        {
                            cmMapping.RawData = cmRecord.RawData;
                        }
                        else
                            throw new NotImplementedException();
                        break;
                    case EmfColorSpace.CS_DISABLE:
                        cmMapping.IsEnabled = false;
                        break;
                    case EmfColorSpace.CS_DELETE_TRANSFORM:
                        // The colour mapping is reset only while ICM is not on; with ICM on this
                        // action throws NotImplementedException. Other actions change nothing.
                        if (this.renderer.CurrentState().IcmMode != EmfIcmMode.ICM_ON)
                            cmMapping.Reset();
                        else
                            throw new NotImplementedException();
                        break;
                    default:
                        break;
                }
                break;
            case EmfRecordType.EMR_MOVETOEX:
                EmfMoveToEx moveToExRecord = (EmfMoveToEx)record;
                // The figure in progress is finished before the current position moves, so shapes
                // after the move do not join the previous figure.
                renderer.FinishTempFigure();
                renderer.GetState().SetOrigin((PointF)moveToExRecord.Offset);
                break;
            case EmfRecordType.EMR_PIXELFORMAT:
                var pixelFormatRecord = (EmfPixelFormat)record;
                this.renderer.CurrentState().PixelFormat = pixelFormatRecord.Pfd;
                break;
            case EmfRecordType.EMR_REALIZEPALETTE:
                this.renderer.CurrentState().ClearPalette();
                break;
            case EmfRecordType.EMR_RESTOREDC:
                var restoreDcRec = (EmfRestoreDc)record;
                // A SavedDc of zero is rejected with ArgumentOutOfRangeException. Any exception
                // from RestoreState itself is caught and ignored, so playback continues with the
                // current state.
                if (restoreDcRec.SavedDc == 0)
                    throw new ArgumentOutOfRangeException(nameof(restoreDcRec), nameof(restoreDcRec.SavedDc));
                try
                {
                    this.renderer.RestoreState(restoreDcRec.SavedDc);
                }
                catch
                {
                }
                break;
            case EmfRecordType.EMR_SAVEDC:
                this.renderer.SaveState();
                break;
            case EmfRecordType.EMR_SCALEVIEWPORTEXTEX:
                // Both scale records act only when the state's IsNotFixedScale is true. Otherwise
                // the extent is left unchanged.
                if (!this.renderer.CurrentState().IsNotFixedScale)
                    break;
                var viewportExtentRecord = ((EmfScaleViewportExtex)record);
                var viewPortScale = this.renderer.CurrentState().ExtViewport;
                // Each extent dimension is multiplied by its numerator before dividing by its
                // denominator. For example, width 1000 with XNum 3 and XDenom 2 becomes 1500.
                viewPortScale.Width = (viewPortScale.Width * viewportExtentRecord.XNum) / viewportExtentRecord.XDenom;
                viewPortScale.Height = (viewPortScale.Height * viewportExtentRecord.YNum) / viewportExtentRecord.YDenom;
                this.renderer.CurrentState().ExtViewport = viewPortScale;
                break;
            case EmfRecordType.EMR_SCALEWINDOWEXTEX:
                if (!this.renderer.CurrentState().IsNotFixedScale)
                    break;
                var windowExtentRecord = (EmfScaleWindowExtex)record;
                var extendScale = this.renderer.CurrentState().ExtWindow;
                extendScale.Width = (extendScale.Width * windowExtentRecord.XNum) / windowExtentRecord.XDenom;
                extendScale.Height = (extendScale.Height * windowExtentRecord.YNum) / windowExtentRecord.YDenom;
                this.renderer.CurrentState().ExtWindow = extendScale;
                break;
            case EmfRecordType.EMR_SETARCDIRECTION:
                var arcDirRecord = (EmfSetArcDirection)record;
                this.renderer.CurrentState().SetLayer((ArcDirectionMode)arcDirRecord.ArcDirection);
                break;
            case EmfRecordType.EMR_SETBKCOLOR:
                var bkColorRecord = (EmfSetBkColor)record;
                renderer.CurrentState().BackgroundArgb32Color = bkColorRecord.Argb32Color;
                break;
            case EmfRecordType.EMR_SETBKMODE:
                var setBkModeRecord = (EmfSetBkMode)record;
                renderer.CurrentState().BackgroundMode = setBkModeRecord.BackgroundMode;
                break;
            case EmfRecordType.EMR_SETBRUSHORGEX:
                var setBrushOrgRecord = (EmfSetBrushOrgEx)record;
                // The brush origin is stored as the result of ChangeOffsetCopy on the current
                // world transform, with the record's origin converted to PointF.
                this.renderer.CurrentState().BrushOrgEx =
                    this.renderer.GetState().GetWorldTransform().ChangeOffsetCopy(
                        PointConverter.ToPointF(setBrushOrgRecord.Origin));
                break;
            case EmfRecordType.EMR_SETCOLORADJUSTMENT:
                var colorAdjRec = (EmfSetColorAdjustment)record;
                this.renderer.CurrentState().ColorAdjustment = colorAdjRec.ColorAdjustment;
                break;
            case EmfRecordType.EMR_SETICMMODE:
                var setIcmModeRecord = (EmfSetIcmMode)record;
                this.renderer.CurrentState().IcmMode = setIcmModeRecord.IcmMode;
                break;
            case EmfRecordType.EMR_SETICMPROFILEA:
                var setIcmProfileARecord = (EmfSetIcmProfileA)record;
                this.renderer.CurrentState().IcmProfile = new RawDataEntry
                {
                    DwFlags = setIcmProfileARecord.DwFlags, Name = setIcmProfileARecord.Name, RawData = setIcmProfileARecord.RawData,
                };
                break;
            case EmfRecordType.EMR_SETICMPROFILEW:
                var setIcmProfileWRecord = (EmfSetIcmProfileW)record;
                this.renderer.CurrentState().IcmProfile = new RawDataEntry
                { DwFlags = setIcmProfileWRecord.DwFlags, Name = setIcmProfileWRecord.Name, RawData = setIcmProfileWRecord.RawData, };
                break;
            case EmfRecordType.EMR_SETLAYOUT:
                var setLayoutRecord = (EmfSetLayout)record;
                this.renderer.CurrentState().LayoutMode = setLayoutRecord.LayoutMode;
                break;
            case EmfRecordType.EMR_SETLINKEDUFIS:
                var setLinkedUfisRecord = (EmfSetLinkedUfis)record;
                this.renderer.CurrentState().LinkedUfis = setLinkedUfisRecord.Ufis;
                break;
            case EmfRecordType.EMR_SETMAPMODE:
                var setMapModeRecord = (EmfSetMapMode)record;
                renderer.CurrentState().MapMode = setMapModeRecord.MapMode;
                break;
            case EmfRecordType.EMR_SETMAPPERFLAGS:
                var setMapperFlagsRecord = (EmfSetMapperFlags)record;
                renderer.CurrentState().MapperFlags = setMapperFlagsRecord.Flags;
                break;
            case EmfRecordType.EMR_SETMITERLIMIT:
                var setMiterLimitRecord = (EmfSetMiterLimit)record;
                renderer.CurrentState().MiterLimit = setMiterLimitRecord.MiterLimit;
                break;
            case EmfRecordType.EMR_SETPOLYFILLMODE:
                var setPolyFillModeRecord = (EmfSetPolyFillMode)record;
                // The record's polygon fill mode goes through EmfEnumMapper.ToFillMode before
                // being stored on the state.
                renderer.CurrentState().SetFillMode(EmfEnumMapper.ToFillMode(setPolyFillModeRecord.PolygonFillMode));
                break;
            case EmfRecordType.EMR_SETROP2:
                var setRop2Record = (EmfSetRop2)record;
                renderer.CurrentState().Rop2Mode = setRop2Record.Rop2Mode;
                break;
            case EmfRecordType.EMR_SETSTRETCHBLTMODE:
                var setStretchBltModeRecord = (EmfSetStrechBltMode)record;
                renderer.CurrentState().StretchBltMode = setStretchBltModeRecord.StretchMode;
                break;
            case EmfRecordType.EMR_SETTEXTALIGN:
                var setTextAlignRecord = (EmfSetTextAlign)record;
                renderer.CurrentState().TextAlignMode = setTextAlignRecord.TextAlignmentMode;
                break;
            case EmfRecordType.EMR_SETTEXTCOLOR:
                var setTextColorArgb32Record = (EmfSetTextColor)record;
                renderer.CurrentState().TextArgb32Color = setTextColorArgb32Record.Argb32Color;
                break;
            case EmfRecordType.EMR_SETTEXTJUSTIFICATION:
                var setTextJustRecord = (EmfSetTextJustification)record;
                var state = renderer.CurrentState();
                // Break count and extra spacing are stored together as one TextJustificationInfo
                // on the current state.
                state.TextJustification = new GraphicsState6.TextJustificationInfo
                {
                    NBreakCount = setTextJustRecord.NBreakCount,
                    NBreakExtra = setTextJustRecord.NBreakExtra,
                };
                break;
            case EmfRecordType.EMR_SETVIEWPORTEXTEX:
                EmfSetViewportExtEx setViewportExtRecord = (EmfSetViewportExtEx)record;
                // Window and viewport origins and extents replace the stored values outright,
                // after conversion by GeometryConverter2. The two SCALE records above scale the
                // stored extents instead.
                renderer.CurrentState().ExtViewport = GeometryConverter2.ToDrawing(setViewportExtRecord.Extent);
                break;
            case EmfRecordType.EMR_SETVIEWPORTORGEX:
                EmfSetViewportOrgEx setViewportOrgRecord = (EmfSetViewportOrgEx)record;
                renderer.CurrentState().OrgViewport = GeometryConverter2.ToDrawing(setViewportOrgRecord.Origin);
                break;
            case EmfRecordType.EMR_SETWINDOWEXTEX:
                EmfSetWindowExtEx setWindowExtRecord = (EmfSetWindowExtEx)record;
                renderer.CurrentState().ExtWindow = GeometryConverter2.ToDrawing(setWindowExtRecord.Extent);
                break;
            case EmfRecordType.EMR_SETWINDOWORGEX:
                EmfSetWindowOrgEx setWindowOrgExRecord = (EmfSetWindowOrgEx)record;
                renderer.CurrentState().OrgWindow = GeometryConverter2.ToDrawing(setWindowOrgExRecord.Origin);
                break;
            case EmfRecordType.EMR_MODIFYWORLDTRANSFORM:
                EmfModifyWorldTransform transformRecord = (EmfModifyWorldTransform)record;
                switch (transformRecord.ModifyWorldTransformMode)
                {
                    // IDENTITY resets the world transform. LEFTMULTIPLY prepends the record's
                    // matrix so it acts before the current transform, and RIGHTMULTIPLY appends
                    // it. SET replaces the transform, and any other mode throws
                    // NotSupportedException.
                    case EmfModifyWorldTransformMode.MWT_IDENTITY:
                        renderer.GetState().ResetWorldTransform();
                        break;
                    case EmfModifyWorldTransformMode.MWT_LEFTMULTIPLY:
                        var leftMul = MatrixConverter.ToTransform(transformRecord.Xform);
                        renderer.GetState().ConcatenateTransform(leftMul, MatrixOrder.Prepend);
                        break;
                    case EmfModifyWorldTransformMode.MWT_RIGHTMULTIPLY:
                        var rightMul = MatrixConverter.ToTransform(transformRecord.Xform);
                        renderer.GetState().ConcatenateTransform(rightMul, MatrixOrder.Append);
                        break;
                    case EmfModifyWorldTransformMode.MWT_SET:
                        var transform = MatrixConverter.ToTransform(transformRecord.Xform);
                        renderer.GetState().SetWorldToPageTransform(transform);
                        break;
                    default:
                        throw new NotSupportedException();
                }
                break;
            case EmfRecordType.EMR_SETWORLDTRANSFORM:
                EmfSetWorldTransform worldTransformRecord = (EmfSetWorldTransform)record;
                var worldTransform = MatrixConverter.ToTransform(worldTransformRecord.Xform);
                // EMR_SETWORLDTRANSFORM replaces the transform the same way as MWT_SET.
                renderer.GetState().SetWorldToPageTransform(worldTransform);
                break;
            // These record types are consumed without any effect on the renderer. Record types
            // with no case at all also return without effect.
            case EmfRecordType.EMR_EXTFLOODFILL:
            case EmfRecordType.EMR_FLATTENPATH:
            case EmfRecordType.EMR_WIDENPATH:
            case EmfRecordType.EMR_INVERTRGN:
            case EmfRecordType.EMR_MASKBLT:
            case EmfRecordType.EMR_PLGBLT:
            case EmfRecordType.EMR_SETDIBITSTODEVICE:
            case EmfRecordType.EMR_GLSRECORD:
            case EmfRecordType.EMR_GLSBOUNDEDRECORD:
            case EmfRecordType.EMR_DRAWESCAPE:
            case EmfRecordType.EMR_EXTESCAPE:
            case EmfRecordType.EMR_SMALLTEXTOUT:
            case EmfRecordType.EMR_FORCEUFIMAPPING:
            case EmfRecordType.EMR_NAMEDESCAPE:
            case EmfRecordType.EMR_COLORCORRECTPALETTE:
            case EmfRecordType.EMR_TRANSPARENTBLT:
            case EmfRecordType.EMR_GRADIENTFILL:
            case EmfRecordType.EMR_HEADER:
            case EmfRecordType.EMR_RESIZEPALETTE:
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Gives a text record a reference point taken from the top-left corner of its bounds. This
    /// happens only when the text has no reference of its own, the world transform is the identity,
    /// and the text-align mode does not have the update-current-position bit set.
    /// </summary>
    private void UpdateTextReferenceIfAutoMode(Rectangle bounds, EmfText emfText)
    {
        GraphicsState6 state = this.renderer.CurrentState();
        // A text that already has a reference point, or any non-identity world transform, leaves
        // the reference untouched.
        if (!emfText.Reference.IsEmpty || !state.GetWorldTransform().IsIdentity())
            return;
        // With the bit set in TextAlignMode, the reference is not filled in from the bounds.
        if (EndianConverter.IsFlagSet(state.TextAlignMode, TextAlignUpdateCurrentPosition))
            return;
        // For bounds at x 40, y 12 the reference becomes (40, 12). The EmfText passed in is
        // changed in place before ExtTextOut reads it.
        emfText.Reference = new Point(bounds.X, bounds.Y);
    }
}
