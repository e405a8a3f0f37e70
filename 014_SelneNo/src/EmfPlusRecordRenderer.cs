/*
 * Replays a parsed sequence of EMF+ records against an EmfPlusRenderer, one record at a time and
 * in array order. Render switches on each record's type, casts it to its concrete class and turns
 * it into a call on the renderer or on the renderer's current graphics state. Object records fill
 * the object table that the renderer shares, so later draw, fill and clip records can resolve
 * their pens, brushes, fonts, paths and images by id; an object must therefore be defined before
 * any record that uses it. Header, GetDC and EndOfFile records only set flags that callers read
 * afterwards. Open lines, curves and paths also get custom start and end caps: a new path is built
 * from the pen's cap outline or fill and moved onto the first or last segment.
 */
using System;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.ImageOptions;

/// <summary>
/// Parses and handles EMF+ records providing graphics management and processing.
/// </summary>
internal sealed class EmfPlusRecordRenderer
{
    /// <summary>
    /// Replayed front to back by Render; the stored reference is the array the caller passed in.
    /// </summary>
    private readonly EmfPlusRecord[] records;
    /// <summary>
    /// Receives every draw, fill, clip, container and save/restore call, and supplies the current
    /// graphics state that the clip and transform records change.
    /// </summary>
    private readonly EmfPlusRenderer graphicsManager;
    /// <summary>
    /// Taken from the renderer itself, so objects added here by EmfPlusObject records are the same
    /// ones the renderer resolves when given an id.
    /// </summary>
    private readonly EmfPlusObjectTable objectHolder;
    private readonly int drawAdjustment;

    /// <summary>
    /// Indicates that the EMF+ header declares dual mode.
    /// </summary>
    private bool isDualMode;

    /// <summary>
    /// Set from the constructor's dualMode argument and read only by EmfPlusMultiplyWorldTransform:
    /// when it is false, the incoming matrix has its scale rounded before it is applied.
    /// </summary>
    private bool isPureEmfPlusFile;

    private VectorRasterizationOptions _rasterizationOptions;

    /// <summary>
    /// Set by an EmfPlusEndOfFile record, which also stops Render; records after it are never
    /// replayed.
    /// </summary>
    private bool isEndOfFile;

    /// <summary>
    /// Indicates that file has correct EMF+ header.
    /// </summary>
    private bool isEmfPlusHeaderValid;

    /// <summary>
    /// Indicates that file has "GetDC" EMF record (that allow GDI).
    /// </summary>
    private bool isGetDcFound;

    /// <summary>
    /// Dual mode always starts false and becomes true only when a header record says so. The
    /// dualMode argument does not feed that flag; it goes to isPureEmfPlusFile instead.
    /// </summary>
    public EmfPlusRecordRenderer(
        EmfPlusRecord[] records,
        int drawAdjustment,
        EmfPlusRenderer graphicsHandler,
        bool dualMode,
        VectorRasterizationOptions rasterizationOptions)
    {
        this.records = records;
        this.graphicsManager = graphicsHandler;
        // Taking the table from the handler, not creating one, keeps object lookups here and
        // inside the renderer on one set of ids.
        this.objectHolder = graphicsHandler.GetObjectTable();
        this.drawAdjustment = drawAdjustment;

        this.SetDualMode(false);

        this.isPureEmfPlusFile = dualMode;

        this._rasterizationOptions = rasterizationOptions;
    }

    /// <summary>
    /// Returns the same renderer passed to the constructor, now holding whatever state the replayed
    /// records built.
    /// </summary>
    public EmfPlusRenderer GetRenderer()
    {
        return this.graphicsManager;
    }

    /// <summary>
    /// True once any EmfPlusGetDC record has been replayed; nothing in this class resets it.
    /// </summary>
    public bool IsDeviceContextRequested()
    {
        return this.isGetDcFound;
    }

    /// <summary>
    /// Gets a value indicating whether the EMF+ header declares dual mode.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if [dual mode]; otherwise, <c>false</c>.</returns>
    public bool IsDualMode()
    {
        return this.isDualMode;
    }

    internal void SetDualMode(bool value)
    {
        this.isDualMode = value;
    }

    /// <summary>
    /// True only if Render reached an EmfPlusEndOfFile record; if the array has none, Render walks
    /// every record and this stays false.
    /// </summary>
    public bool IsEndOfFile()
    {
        return this.isEndOfFile;
    }

    internal void SetEndOfFile(bool value)
    {
        this.isEndOfFile = value;
    }

    /// <summary>
    /// Gets a value indicating whether [emf plus header].
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance has emf plus header; otherwise, <c>false</c>.</returns>
    public bool IsHeaderSeen()
    {
        return this.isEmfPlusHeaderValid;
    }

    internal void SetHeaderSeen(bool value)
    {
        this.isEmfPlusHeaderValid = value;
    }

    /// <summary>
    /// Record types not listed in the switch fall through without effect. Each case casts the
    /// record to the class matching its Type, so a record whose class disagrees with its Type
    /// throws here. Draw records that name an object id expect an earlier EmfPlusObject record with
    /// that id.
    /// </summary>
    public void Render()
    {
        foreach (EmfPlusRecord record in this.records)
        {
            switch (record.Type)
            {
                // The offset is applied as a translation on the clip path's render transform; the
                // clip geometry itself is not rewritten, and the path is stored back on the state
                // afterwards.
                case EmfPlusRecordType.EmfPlusOffsetClip:
                    EmfPlusOffsetClip offset = (EmfPlusOffsetClip)record;
                    CompositeShape tempMatrix = this.graphicsManager.GetCurrentGraphics().GetClipPath();
                    // The translation on the next line needs a transform to act on, so a clip path
                    // with no transform first gets a new TransformMatrix.
                    tempMatrix.SetRenderTransform(tempMatrix.RenderTransform ?? new TransformMatrix());
                    tempMatrix.RenderTransform.bonq(offset.Dx, offset.Dy);
                    graphicsManager.GetCurrentGraphics().SetClipPath(tempMatrix);
                    break;
                case EmfPlusRecordType.EmfPlusResetClip:
                    // A null clip takes the place of the current one.
                    this.graphicsManager.GetCurrentGraphics().SetClip(null);
                    break;
                case EmfPlusRecordType.EmfPlusSetClipPath:
                    EmfPlusSetClipPath setClipPath = (EmfPlusSetClipPath)record;
                    // The id must name an EmfPlusPath in the object table; any other object type
                    // fails the cast.
                    EmfPlusPath clipPathObject = (EmfPlusPath)this.objectHolder.GetObject(setClipPath.ObjectId);
                    this.graphicsManager.bhbe(setClipPath.CombineMode, clipPathObject);
                    break;
                case EmfPlusRecordType.EmfPlusSetClipRect:
                    EmfPlusSetClipRect setClipRectangle = (EmfPlusSetClipRect)record;
                    this.graphicsManager.bhbg(setClipRectangle.CombineMode, GeometryConverter2.ToDrawing(setClipRectangle.ClipRect));
                    break;
                case EmfPlusRecordType.EmfPlusSetClipRegion:
                    EmfPlusSetClipRegion setClipRegion = (EmfPlusSetClipRegion)record;
                    EmfPlusRegion region = (EmfPlusRegion)this.objectHolder.GetObject(setClipRegion.ObjectId);
                    this.graphicsManager.bhbf(setClipRegion.CombineMode, region);
                    break;
                // These records change neither the graphics state nor the flags, so any effect
                // they carry, such as a clear colour or anti-alias mode, is not reproduced.
                case EmfPlusRecordType.EmfPlusComment:
                case EmfPlusRecordType.EmfPlusMultiFormatStart:
                case EmfPlusRecordType.EmfPlusMultiFormatSection:
                case EmfPlusRecordType.EmfPlusMultiFormatEnd:
                case EmfPlusRecordType.EmfPlusClear:
                case EmfPlusRecordType.EmfPlusSetRenderingOrigin:
                case EmfPlusRecordType.EmfPlusSetAntiAliasMode:
                case EmfPlusRecordType.EmfPlusSetTextRenderingHint:
                case EmfPlusRecordType.EmfPlusSetTextContrast:
                case EmfPlusRecordType.EmfPlusSetInterpolationMode:
                case EmfPlusRecordType.EmfPlusSetPixelOffsetMode:
                case EmfPlusRecordType.EmfPlusSetCompositingMode:
                case EmfPlusRecordType.EmfPlusSetCompositingQuality:
                    // ignore this record
                    break;
                // A return, not a break: it ends the whole loop, so nothing after the end-of-file
                // record is replayed.
                case EmfPlusRecordType.EmfPlusEndOfFile:
                    this.SetEndOfFile(true);
                    return;
                case EmfPlusRecordType.EmfPlusGetDC:
                    this.isGetDcFound = true;
                    break;
                // The header is stored in the renderer first, and dual mode is then read back from
                // that stored header.
                case EmfPlusRecordType.EmfPlusHeader:
                    this.graphicsManager.SetHeader((EmfPlusHeader)record);
                    this.SetDualMode(this.graphicsManager.GetHeader().DualMode);
                    this.SetHeaderSeen(true);
                    break;
                case EmfPlusRecordType.EmfPlusDrawArc:
                    EmfPlusDrawArc arc = (EmfPlusDrawArc)record;
                    this.graphicsManager.bhbi(arc.StartAngle, arc.SweepAngle, GeometryConverter2.ToDrawing(arc.RectangleData), arc.ObjectId);
                    break;
                // Beziers are drawn open (false), so the pen's custom start cap is placed on the
                // first segment and the end cap on the last.
                case EmfPlusRecordType.EmfPlusDrawBeziers:
                    EmfPlusDrawBeziers beziers = (EmfPlusDrawBeziers)record;
                    this.graphicsManager.bhbj(beziers.PointData.ToGdiPoints(), beziers.ObjectId, false);
                    this.ProcessLineCapVertex(beziers.ObjectId, beziers.PointData);
                    this.ProcessLineCapAnchor(beziers.ObjectId, beziers.PointData);
                    break;
                // Closed curves get no cap processing, as they have no open ends.
                case EmfPlusRecordType.EmfPlusDrawClosedCurve:
                    EmfPlusDrawClosedCurve drawClosedCurve = (EmfPlusDrawClosedCurve)record;
                    this.graphicsManager.bhbk(drawClosedCurve.PointData.ToGdiPoints(), drawClosedCurve.Tension, drawClosedCurve.ObjectId, true);
                    break;
                case EmfPlusRecordType.EmfPlusDrawCurve:
                    EmfPlusDrawCurve curve = (EmfPlusDrawCurve)record;
                    this.graphicsManager.bhbk(curve.PointData.ToGdiPoints(), curve.Tension, curve.ObjectId, false);
                    this.ProcessLineCapVertex(curve.ObjectId, curve.PointData);
                    this.ProcessLineCapAnchor(curve.ObjectId, curve.PointData);
                    break;
                // The font comes from the object table by ObjectId. An optional transform is used
                // only when MatrixPresent is above zero; otherwise null is passed.
                case EmfPlusRecordType.EmfPlusDrawDriverString:
                    EmfPlusDrawDriverString driverString = (EmfPlusDrawDriverString)record;

                    EmfPlusDriverStringOptionsFlags optionsFlags = driverString.DriverStringOptionsFlags;

                    FontSpec font = EmfPlusFontConverter.ConvertFont(this.objectHolder.GetFont(driverString.ObjectId));

                    System.Drawing.PointF[] glypsPositions = driverString.GlyphPos.ToGdiPoints();

                    TransformMatrix transformMatrix = (driverString.MatrixPresent > 0) ? MatrixConverter.ToTransform(driverString.TransformMatrix) : null;

                    int brushId = 0;
                    // With IsColor set, BrushId already holds the color value. Otherwise it names
                    // a brush slot, and that brush's color is passed instead.
                    if (driverString.IsColor)
                    {
                        brushId = driverString.BrushId;
                    }
                    else
                    {
                        brushId = EmfPlusBrushConverter.GetBrushColor(this.objectHolder.GetBrush(driverString.BrushId));
                    }

                    short[] glyps = driverString.Glyphs;

                    string str;
                    // With CmapLookup set, each glyph value is itself a UTF-16 code unit.
                    // BlockCopy lays the shorts out as bytes in machine order, and
                    // Encoding.Unicode reads them as little-endian UTF-16: on a little-endian
                    // machine, glyphs {0x0048, 0x0069} become bytes 48 00 69 00 and decode to
                    // "Hi".
                    if ((optionsFlags & EmfPlusDriverStringOptionsFlags.DriverStringOptionsCmapLookup) == EmfPlusDriverStringOptionsFlags.DriverStringOptionsCmapLookup)
                    {
                        byte[] data = new byte[glyps.Length * 2];
                        System.Buffer.BlockCopy(glyps, 0, data, 0, glyps.Length * 2);
                        str = System.Text.Encoding.Unicode.GetString(data);
                    }
                    else
                    {
                        // Without CmapLookup the values are glyph indices. Each one is mapped back
                        // to its character through the font's glyph table, giving one char per
                        // glyph.
                        var trueTypeFont = font.TrueTypeFont;
                        GlyphTable glyphs = trueTypeFont.Glyphs;

                        var characters = new char[glyps.Length];
                        for (var index = 0; index < glyps.Length; index++)
                        {
                            characters[index] = glyphs.FindByOldIndex(glyps[index]).CharCode;
                        }

                        str = new string(characters);
                    }

                    // Passed to the renderer together with the per-glyph positions; this code does
                    // not reorder the positions for vertical text.
                    bool vertical = (optionsFlags & EmfPlusDriverStringOptionsFlags.DriverStringOptionsVertical) == EmfPlusDriverStringOptionsFlags.DriverStringOptionsVertical;

                    this.graphicsManager.bhbx(str, glypsPositions, font, vertical, brushId, transformMatrix);
                    break;

                case EmfPlusRecordType.EmfPlusDrawEllipse:
                    EmfPlusDrawEllipse ellipse = (EmfPlusDrawEllipse)record;
                    this.graphicsManager.bhbm(GeometryConverter2.ToDrawing(ellipse.RectData), ellipse.ObjectId);
                    break;
                // This case and EmfPlusDrawImagePoints call the same renderer method. This one
                // passes a destination rectangle with null points, and the next passes points with
                // a null rectangle.
                case EmfPlusRecordType.EmfPlusDrawImage:
                {
                    EmfPlusDrawImage drawImage = (EmfPlusDrawImage)record;
                    EmfPlusImage image = (EmfPlusImage)this.objectHolder.GetObject(drawImage.ObjectId);
                    // Image attributes are looked up by their own id, separate from the image's
                    // ObjectId.
                    EmfPlusImageAttributes imageAttributes = this.objectHolder.GetImageAttributes(drawImage.ImageAttributesId);
                    System.Drawing.RectangleF srcRectangle = GeometryConverter2.ToDrawing(drawImage.SrcRect);
                    System.Drawing.RectangleF? destRectangle = GeometryConverter2.ToDrawing(drawImage.RectData);
                    EmfPlusUnitType unitType = drawImage.SrcUnit;
                    this.graphicsManager.bhbz(
                        image,
                        imageAttributes,
                        srcRectangle,
                        destRectangle,
                        null,
                        unitType);
                }
                    break;
                case EmfPlusRecordType.EmfPlusDrawImagePoints:
                {
                    EmfPlusDrawImagePoints drawImage = (EmfPlusDrawImagePoints)record;
                    EmfPlusImage image = (EmfPlusImage)this.objectHolder.GetObject(drawImage.ObjectId);
                    EmfPlusImageAttributes imageAttributes = this.objectHolder.GetImageAttributes(drawImage.ImageAttributesId);
                    System.Drawing.RectangleF srcRectangle = GeometryConverter2.ToDrawing(drawImage.SrcRect);
                    System.Drawing.PointF[] points = drawImage.PointData.ToGdiPoints();
                    EmfPlusUnitType unitType = drawImage.SrcUnit;
                    this.graphicsManager.bhbz(
                        image,
                        imageAttributes,
                        srcRectangle,
                        null,
                        points,
                        unitType);
                }
                    break;
                case EmfPlusRecordType.EmfPlusDrawLines:
                    // ClosedShape is passed to the renderer, but caps are processed whether the
                    // shape is closed or not.
                    EmfPlusDrawLines lines = (EmfPlusDrawLines)record;
                    this.graphicsManager.bhbo(lines.PointData.ToGdiPoints(), lines.ObjectId, lines.ClosedShape);
                    this.ProcessLineCapVertex(lines.ObjectId, lines.PointData);
                    this.ProcessLineCapAnchor(lines.ObjectId, lines.PointData);
                    break;
                case EmfPlusRecordType.EmfPlusDrawPath:
                    EmfPlusDrawPath path = (EmfPlusDrawPath)record;
                    EmfPlusPath gp = (EmfPlusPath)this.objectHolder.GetObject(path.ObjectId);

                    // A path with the R flag set is skipped entirely: it is neither drawn nor
                    // capped.
                    if ((gp.PathPointFlags & EmfPlusPathPointFlags.R) == EmfPlusPathPointFlags.R)
                    {
                        break;
                    }

                    // The path is drawn with PenId; the path itself was looked up by ObjectId.
                    this.graphicsManager.bhbp(gp, path.PenId);

                    // A null or single-entry point-type list means there is no segment to orient a
                    // cap on, so caps are skipped.
                    if (gp.PathPointTypes == null || gp.PathPointTypes.Length <= 1)
                    {
                        break;
                    }

                    // If the last entry is not an EmfPlusPathPointType, the as-cast gives null and
                    // caps are skipped.
                    var matchingPathPointType = gp.PathPointTypes[^1] as EmfPlusPathPointType;
                    if (matchingPathPointType is null || matchingPathPointType.Type == EmfPlusPathPointTypeValues.PathPointTypeStart)
                    {
                        // This leaves the switch only, so the caps are skipped and later
                        // records are still replayed.
                        break;
                    }

                    // Caps use the path's own points and the drawing pen's id.
                    this.ProcessLineCapVertex(path.PenId, gp.PathPoints);
                    this.ProcessLineCapAnchor(path.PenId, gp.PathPoints);
                    break;
                case EmfPlusRecordType.EmfPlusDrawPie:
                    EmfPlusDrawPie drawPie = (EmfPlusDrawPie)record;
                    // ObjectId is cast to int for this call only; the other draw calls pass it
                    // unchanged.
                    this.graphicsManager.bhbs(drawPie.StartAngle, drawPie.SweepAngle, GeometryConverter2.ToDrawing(drawPie.RectData), (int)drawPie.ObjectId);
                    break;
                case EmfPlusRecordType.EmfPlusDrawRects:
                    EmfPlusDrawRects rectangles = (EmfPlusDrawRects)record;
                    // Each rectangle becomes a separate draw call with the same pen.
                    foreach (System.Drawing.RectangleF r in GeometryConverter2.ToDrawing(rectangles.RectData))
                    {
                        this.graphicsManager.bhbu(r, rectangles.ObjectId);
                    }

                    break;
                // The font size may be scaled to the page unit. The brush is resolved to a colour,
                // and a FormatId of -1 means no string format.
                case EmfPlusRecordType.EmfPlusDrawString:
                {
                    EmfPlusDrawString drawStr = ((EmfPlusDrawString)record);
                    EmfPlusFont pFont = this.objectHolder.GetFont(drawStr.ObjectId);
                    FontSpec stringFont = EmfPlusFontConverter.ConvertFont(pFont);
                    // Only a point-sized font on a page in document units is scaled: a 10 pt font
                    // becomes 31.25. Every other pairing keeps its size.
                    stringFont.SizePoints *= GetFontSizeScalingFactor(pFont, this.graphicsManager.GetCurrentGraphics());

                    // Bit 0x8000 of Flags plays the role IsColor plays elsewhere. When it is set,
                    // BrushId is the colour itself; otherwise the brush with that id supplies its
                    // colour.
                    int stringBrushId = (drawStr.Flags & 0x8000) > 0 ? drawStr.BrushId : EmfPlusBrushConverter.GetBrushColor(this.objectHolder.GetBrush(drawStr.BrushId));
                    EmfPlusStringFormat format = drawStr.FormatId != -1 ? (EmfPlusStringFormat)this.objectHolder.GetObject(drawStr.FormatId) : null;

                    this.graphicsManager.bhby(
                        stringFont,
                        stringBrushId,
                        format,
                        drawStr.LayoutRect,
                        drawStr.StringData);
                }
                    break;
                // Fill records pass IsColor and BrushId through unchanged, so the renderer decides
                // whether BrushId is a colour or a brush slot.
                case EmfPlusRecordType.EmfPlusFillClosedCurve:
                    EmfPlusFillClosedCurve closedCurve = (EmfPlusFillClosedCurve)record;
                    this.graphicsManager.bhbl(closedCurve.PointData.ToGdiPoints(), closedCurve.Tension, closedCurve.IsColor, closedCurve.BrushId, closedCurve.Winding);
                    break;
                case EmfPlusRecordType.EmfPlusFillEllipse:
                    EmfPlusFillEllipse fillEllipse = (EmfPlusFillEllipse)record;
                    this.graphicsManager.bhbn(GeometryConverter2.ToDrawing(fillEllipse.RectData), fillEllipse.IsColor, fillEllipse.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillPath:
                    EmfPlusFillPath fillPath = (EmfPlusFillPath)record;
                    EmfPlusPath fillPathObject = (EmfPlusPath)this.objectHolder.GetObject(fillPath.ObjectId);

                    // The same R-flag check as in DrawPath: such paths are not filled.
                    if ((fillPathObject.PathPointFlags & EmfPlusPathPointFlags.R) == EmfPlusPathPointFlags.R)
                    {
                        break;
                    }

                    this.graphicsManager.bhbq(fillPathObject, fillPath.IsColor, fillPath.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillPie:
                    EmfPlusFillPie fillPie = (EmfPlusFillPie)record;
                    this.graphicsManager.bhbt(fillPie.StartAngle, fillPie.SweepAngle, GeometryConverter2.ToDrawing(fillPie.RectData), fillPie.IsColor, fillPie.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillPolygon:
                    EmfPlusFillPolygon fillPolygon = (EmfPlusFillPolygon)record;
                    this.graphicsManager.bhbv(fillPolygon.PointData.ToGdiPoints(), fillPolygon.IsColor, fillPolygon.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillRects:
                    EmfPlusFillRects fillRects = (EmfPlusFillRects)record;
                    this.graphicsManager.bhbw(GeometryConverter2.ToDrawing(fillRects.RectData), fillRects.IsColor, fillRects.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillRegion:
                    _ = (EmfPlusFillRegion)record;
                    break;
                case EmfPlusRecordType.EmfPlusObject:
                    // Adds the record's object data under its id, where later records and the
                    // renderer look it up.
                    EmfPlusObject objectRecord = (EmfPlusObject)record;
                    this.objectHolder.AddObject(objectRecord.ObjectId, objectRecord.ObjectData);
                    break;
                // Container and save/restore records are matched by StackIndex. The renderer pairs
                // a begin container with its end container, and a save with its restore.
                case EmfPlusRecordType.EmfPlusBeginContainer:
                    EmfPlusBeginContainer beginContainer = (EmfPlusBeginContainer)record;
                    this.graphicsManager.bhba(beginContainer.PageUnit, GeometryConverter2.ToDrawing(beginContainer.DestRect), GeometryConverter2.ToDrawing(beginContainer.SrcRect), beginContainer.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusBeginContainerNoParams:
                    EmfPlusBeginContainerNoParams beginContainerNp = (EmfPlusBeginContainerNoParams)record;
                    this.graphicsManager.bhba(beginContainerNp.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusEndContainer:
                    EmfPlusEndContainer endContainer = (EmfPlusEndContainer)record;
                    this.graphicsManager.bhbb(endContainer.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusRestore:
                    EmfPlusRestore restore = (EmfPlusRestore)record;
                    this.graphicsManager.bhbd(restore.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusSave:
                    EmfPlusSave save = (EmfPlusSave)record;
                    this.graphicsManager.bhbc(save.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusMultiplyWorldTransform:
                    // The incoming matrix has its scale rounded when isPureEmfPlusFile is false.
                    // Prepend order makes it act before the existing world transform.
                    TransformMatrix tranform = MatrixConverter.RoundScale(MatrixConverter.ToTransform(((EmfPlusMultiplyWorldTransform)record).MatrixData), !this.isPureEmfPlusFile);
                    this.graphicsManager.GetCurrentGraphics().ConcatenateTransform(tranform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                    break;
                case EmfPlusRecordType.EmfPlusResetWorldTransform:
                    _ = (EmfPlusResetWorldTransform)record;
                    this.graphicsManager.GetCurrentGraphics().ResetWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusRotateWorldTransform:
                    EmfPlusRotateWorldTransform rotate = (EmfPlusRotateWorldTransform)record;
                    this.graphicsManager.GetCurrentGraphics().RotateWorldTransform(rotate.Angle, rotate.PostMultipliedMatrix);
                    break;
                case EmfPlusRecordType.EmfPlusScaleWorldTransform:
                    EmfPlusScaleWorldTransform scale = (EmfPlusScaleWorldTransform)record;
                    this.graphicsManager.GetCurrentGraphics().ScaleWorldTransform(scale.Sx, scale.Sy, scale.PostMultipliedMatrix);
                    break;
                // The page scale is appended as a uniform scale with zero offset in the record's
                // page unit, and the state then switches to that unit.
                case EmfPlusRecordType.EmfPlusSetPageTransform:
                    EmfPlusSetPageTransform pageTransform = (EmfPlusSetPageTransform)record;
                    this.graphicsManager.GetCurrentGraphics().AppendTransform(pageTransform.PageUnit, 0f, 0f, pageTransform.PageScale, pageTransform.PageScale);
                    this.graphicsManager.GetCurrentGraphics().SetPageUnit(pageTransform.PageUnit);
                    break;
                case EmfPlusRecordType.EmfPlusSetWorldTransform:
                    EmfPlusSetWorldTransform worldTransform = (EmfPlusSetWorldTransform)record;
                    // The record's matrix replaces the world transform instead of being combined
                    // with it.
                    this.graphicsManager.GetCurrentGraphics().SetWorldToPageTransform(MatrixConverter.ToTransform(worldTransform.MatrixData));
                    break;
                case EmfPlusRecordType.EmfPlusTranslateWorldTransform:
                    EmfPlusTranslateWorldTransform translateWorldTransform = (EmfPlusTranslateWorldTransform)record;
                    this.graphicsManager.GetCurrentGraphics().TranslateWorldTransform(translateWorldTransform.Dx, translateWorldTransform.Dy, translateWorldTransform.PostMultipliedMatrix);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns 3.125 only when the page unit is document and the font size unit is point; every
    /// other pairing returns 1. The first inequality test is implied by the other two.
    /// </summary>
    private static float GetFontSizeScalingFactor(EmfPlusFont font, EmfPlusGraphicsState transform)
    {
        var pageUnit = transform.GetPageUnit();

        if ((pageUnit != font.SizeUnit) && (pageUnit == EmfPlusUnitType.UnitTypeDocument) && (font.SizeUnit == EmfPlusUnitType.UnitTypePoint))
        {
            return 3.125f;
        }

        return 1;
    }

    /// <summary>
    /// Draws a pen's custom end cap at the end of an open figure. It needs a pen in the table whose
    /// end cap is custom and whose cap data is an EmfPlusCustomLineCapData; if any piece is
    /// missing, it returns without drawing.
    /// </summary>
    private void ProcessLineCapAnchor(int penId, PointF[] points)
    {
        if (points == null)
        {
            return;
        }

        EmfPlusPen pen = this.objectHolder.GetPen(penId);
        if (pen == null)
        {
            return;
        }

        if (pen.PenData.OptionalData.EndCap != EmfPlusLineCapType.LineCapTypeCustom)
        {
            return;
        }

        if (pen.PenData.OptionalData.CustomEndCapData == null)
        {
            return;
        }

        EmfPlusCustomLineCapData customEndCapData;
        // Cap data of any other class stops the method quietly.
        if (pen.PenData.OptionalData.CustomEndCapData.CustomEndCap.CustomLineCapData is not EmfPlusCustomLineCapData endCapData)
        {
            return;
        }

        customEndCapData = endCapData;

        // Either the outline or the fill may be absent, which gives null here; each part is
        // handled on its own below.
        EmfPlusPath path = this.ConvertCustomEndCapDataIntoPathObject(customEndCapData.OptionalData.OutlineData?.LinePath);

        var pathFill = ConvertCustomEndCapDataIntoPathObject(customEndCapData.OptionalData.FillData?.FillPath);
        // The outline is stroked with bhbp and the fill drawn with bhbr, both using the line's pen
        // id, and only when the line has at least two points.
        if (path != null && this.RotateAtLineCapAnchor(points, path, pen))
        {
            // draw line anchor
            this.graphicsManager.bhbp(path, penId);
        }

        if (pathFill != null && this.RotateAtLineCapAnchor(points, pathFill, pen))
        {
            // draw line anchor
            this.graphicsManager.bhbr(pathFill, penId);
        }
    }

    /// <summary>
    /// The start-cap counterpart of ProcessLineCapAnchor. It reads StartCap and CustomStartCapData
    /// and places the cap on the first segment, with the same quiet returns for missing data.
    /// </summary>
    private void ProcessLineCapVertex(int penId, PointF[] points)
    {
        if (points == null)
        {
            return;
        }

        EmfPlusPen pen = this.objectHolder.GetPen(penId);
        if (pen == null)
        {
            return;
        }

        if (pen.PenData.OptionalData.StartCap != EmfPlusLineCapType.LineCapTypeCustom)
        {
            return;
        }

        if (pen.PenData.OptionalData.CustomStartCapData == null)
        {
            return;
        }

        if (pen.PenData.OptionalData.CustomStartCapData.CustomStartCap.CustomLineCapData is not EmfPlusCustomLineCapData startCapData)
        {
            return;
        }

        var path = this.ConvertCustomEndCapDataIntoPathObject(startCapData.OptionalData.OutlineData?.LinePath);
        var pathFill = ConvertCustomEndCapDataIntoPathObject(startCapData.OptionalData.FillData?.FillPath);
        if (path != null && this.RotateAtLineCapVertex(points, path, pen))
        {
            // draw line anchor
            this.graphicsManager.bhbp(path, penId);
        }

        if (pathFill != null && this.RotateAtLineCapVertex(points, pathFill, pen))
        {
            // draw line anchor
            this.graphicsManager.bhbr(pathFill, penId);
        }
    }

    /// <summary>
    /// Fewer than two points returns false and nothing is drawn. Otherwise the cap path's points
    /// are scaled by the pen width, moved to the last point offset by the pen width in Y, and
    /// rotated about that point; the path is changed in place.
    /// </summary>
    private bool RotateAtLineCapAnchor(PointF[] points, EmfPlusPath path, EmfPlusPen pen)
    {
        if (points != null && points.Length > 1)
        {
            Matrix matrix = new Matrix();
            int length = points.Length - 1;
            PointF startPoint = points[length - 1];
            PointF endPoint = points[length];
            // The angle is the segment direction in degrees minus 90: a segment from (0,0) to
            // (10,0) gives -90, and one from (0,0) to (0,10) gives 0.
            float angle = (float)(Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X) * 180 / Math.PI) - 90;
            matrix.Translate(endPoint.X, endPoint.Y + pen.PenData.PenWidth);
            matrix.Scale(pen.PenData.PenWidth, pen.PenData.PenWidth);
            matrix.RotateAt(angle, endPoint, MatrixOrder.Append);
            matrix.TransformPoints(path.PathPoints);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same as RotateAtLineCapAnchor but anchored on the first point, with the angle taken from
    /// points[0] toward points[1].
    /// </summary>
    private bool RotateAtLineCapVertex(PointF[] points, EmfPlusPath path, EmfPlusPen pen)
    {
        if (points != null && points.Length > 1)
        {
            Matrix matrix = new Matrix();
            PointF startPoint = points[0];
            PointF endPoint = points[1];
            // Plus 90 instead of minus 90: a segment from (0,0) to (10,0) gives 90, turning the
            // start cap the opposite way from the end cap.
            float angle = (float)(Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X) * 180 / Math.PI) + 90;
            matrix.Translate(startPoint.X, startPoint.Y + pen.PenData.PenWidth);
            matrix.Scale(pen.PenData.PenWidth, pen.PenData.PenWidth);
            matrix.RotateAt(angle, startPoint, MatrixOrder.Append);
            matrix.TransformPoints(path.PathPoints);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Null input gives null. Otherwise it builds a new EmfPlusPath with its own points array, so
    /// the rotation helpers write into this new path's array, not the pen's stored one. Flags,
    /// point types and version are carried over by assignment.
    /// </summary>
    private EmfPlusPath ConvertCustomEndCapDataIntoPathObject(EmfPlusPath data)
    {
        if (data == null)
        {
            return null;
        }

        EmfPlusPath result = new EmfPlusPath();
        result.PathPoints = new PointF[data.PathPoints.Length];
        int i = 0;
        foreach (SelneNo.PointF point in data.PathPoints)
        {
            result.PathPoints[i++] = point;
        }

        result.PathPointFlags = data.PathPointFlags;
        result.PathPointTypes = data.PathPointTypes;
        result.Version = data.Version;
        return result;
    }
}
