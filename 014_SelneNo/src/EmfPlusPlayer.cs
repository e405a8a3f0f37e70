/*
 * Plays a sequence of already-parsed EMF+ records against a renderer, turning each record into
 * calls that draw, clip or change graphics state. Play walks the array in order and switches on
 * each record's type. Object records fill the renderer's object table first, and later draw
 * records fetch their pens, brushes, fonts, paths and images from it by id, so object records must
 * come before the records that use them. Transform, clip and container records change the
 * renderer's current state, which every later draw record uses. Custom pen caps are drawn
 * separately, from copied cap paths moved onto the first or last segment of the stroked points.
 */
using System;
using System.Drawing.Drawing2D;
using System.Text;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.ImageOptions;
using Aspose.Rendering;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

/// <summary>
/// Keeps the playback flags (header read, dual mode, end of file reached, DC requested) that
/// callers can query after Play returns.
/// </summary>
internal sealed class EmfPlusPlayer
{
    private readonly EmfPlusRecord[] _records;
    private readonly EmfPlusRenderer _renderer;
    private readonly EmfPlusObjectTable _objectTable;
    private readonly int _renderingOriginalWidth;
    /// <summary>
    /// Set by a GetDC record and never cleared during Play, so once set it stays true for the rest
    /// of this player's life.
    /// </summary>
    private bool _isGetDc;
    private bool _preserveOrientation;
    private VectorRasterizationOptions _vectorRasterizationOptions;
    private bool _dualMode;
    private bool _endReached;
    private bool _headerRead;

    /// <summary>
    /// Only the record array and the renderer drive playback; the object table is read from the
    /// renderer once here and reused by Play. Dual mode starts false until a header record says
    /// otherwise.
    /// </summary>
    public EmfPlusPlayer(EmfPlusRecord[] records, int renderingOriginalWidth, EmfPlusRenderer renderer, bool preserveOrientation, VectorRasterizationOptions vectorRasterizationOptions)
    {
        _records = records;
        _renderer = renderer;
        _objectTable = renderer.GetObjectTable();

        _renderingOriginalWidth = renderingOriginalWidth;
        SetDualMode(false);

        _preserveOrientation = preserveOrientation;
        _vectorRasterizationOptions = vectorRasterizationOptions;
    }


    public EmfPlusRenderer GetRenderer()
    {
        return _renderer;
    }

    public bool IsDcRequested()
    {
        return _isGetDc;
    }

    public bool IsDualMode()
    {
        return _dualMode;
    }

    internal void SetDualMode(bool value)
    {
        _dualMode = value;
    }

    public bool IsEndReached()
    {
        return _endReached;
    }

    internal void SetEndReached(bool value)
    {
        _endReached = value;
    }

    public bool IsHeaderRead()
    {
        return _headerRead;
    }

    internal void SetHeaderRead(bool value)
    {
        _headerRead = value;
    }

    /// <summary>
    /// Each record is handled in array order, and nothing is done for record types that have no
    /// case. An EndOfFile record stops the loop early, so any records after it are never played.
    /// </summary>
    public void Play()
    {
        for (int i = 0; i < _records.Length; i++)
        {
            EmfPlusRecord rec = _records[i];
            switch (rec.Type)
            {
                case EmfPlusRecordType.EmfPlusOffsetClip:

                    // Moves the current clip path by (Dx, Dy) by adding a translation to the
                    // path's own transform, not by moving its points.
                    EmfPlusOffsetClip offsetClip = (EmfPlusOffsetClip)rec;
                    GarmenixPath offsetClipPath = _renderer.GetCurrentState().GetClipPath();
                    // A transform is created first when the path has none, because the Translate
                    // call on the next line needs a non-null transform.
                    offsetClipPath.SetTransform(offsetClipPath.GetTransform() ?? new Transform2D());
                    offsetClipPath.GetTransform().Translate(offsetClip.Dx, offsetClip.Dy);
                    _renderer.GetCurrentState().SetClipPath(offsetClipPath);
                    break;
                case EmfPlusRecordType.EmfPlusResetClip:
                    // Resets clipping by setting the clip region to null.
                    _renderer.GetCurrentState().SetClipRegion(null);
                    break;
                case EmfPlusRecordType.EmfPlusSetClipPath:

                    EmfPlusSetClipPath setClipPath = (EmfPlusSetClipPath)rec;
                    // The explicit cast throws InvalidCastException if the table slot holds an
                    // object of another type. The path is then combined with the existing clip
                    // using the record's combine mode Cm.
                    EmfPlusPath clipPath = (EmfPlusPath)_renderer.GetObjectTable().GetObject(setClipPath.ObjectId);
                    _renderer.CombineClipPath(setClipPath.Cm, clipPath);
                    break;
                case EmfPlusRecordType.EmfPlusSetClipRect:

                    EmfPlusSetClipRect setClipRect = (EmfPlusSetClipRect)rec;
                    _renderer.CombineClipRect(setClipRect.Cm, GraphicsConversions.ToDrawing(setClipRect.ClipRect));
                    break;
                case EmfPlusRecordType.EmfPlusSetClipRegion:

                    EmfPlusSetClipRegion combine = (EmfPlusSetClipRegion)rec;
                    EmfPlusRegion region = (EmfPlusRegion)_renderer.GetObjectTable().GetObject(combine.ObjectId);
                    _renderer.CombineClipRegion(combine.Cm, region);
                    break;
                case EmfPlusRecordType.EmfPlusEndOfFile:
                    // Sets the end flag and returns at once, so the loop skips every remaining
                    // record.
                    SetEndReached(true);
                    return;
                case EmfPlusRecordType.EmfPlusGetDC:
                    _isGetDc = true;
                    break;
                case EmfPlusRecordType.EmfPlusHeader:
                    // The header is stored on the renderer first, and dual mode is then read back
                    // from the renderer's header, so SetHeader must run before GetHeader.
                    _renderer.SetHeader((EmfPlusHeader)rec);
                    SetDualMode(_renderer.GetHeader().DualMode);
                    SetHeaderRead(true);
                    break;
                case EmfPlusRecordType.EmfPlusDrawArc:
                    EmfPlusDrawArc drawArc = (EmfPlusDrawArc)rec;
                    _renderer.AddArcFigure(drawArc.StartAngle, drawArc.SweepAngle, GraphicsConversions.ToDrawing(drawArc.RectangleData),
                        drawArc.ObjectId);
                    break;
                case EmfPlusRecordType.EmfPlusDrawBeziers:
                    EmfPlusDrawBeziers beziers = (EmfPlusDrawBeziers)rec;
                    // Beziers go through AddPolygonPath with the closed flag false. The caps are
                    // then placed using the raw point data, so the start cap follows the line from
                    // the first point to the second point.
                    _renderer.AddPolygonPath(beziers.PointData.ToGdiPoints(), beziers.ObjectId, false);
                    RenderLineCapStart(beziers.ObjectId, beziers.PointData);
                    RenderLineCapEnd(beziers.ObjectId, beziers.PointData);
                    break;
                case EmfPlusRecordType.EmfPlusDrawClosedCurve:
                    EmfPlusDrawClosedCurve closedCurve = (EmfPlusDrawClosedCurve)rec;
                    _renderer.AddCurvePath(closedCurve.PointData.ToGdiPoints(), closedCurve.Tension,
                        closedCurve.ObjectId, true);
                    break;
                case EmfPlusRecordType.EmfPlusDrawCurve:
                    EmfPlusDrawCurve curve = (EmfPlusDrawCurve)rec;
                    // An open curve gets caps at both ends. The closed curve above has none,
                    // because it has no ends.
                    _renderer.AddCurvePath(curve.PointData.ToGdiPoints(), curve.Tension,
                        curve.ObjectId, false);
                    RenderLineCapStart(curve.ObjectId, curve.PointData);
                    RenderLineCapEnd(curve.ObjectId, curve.PointData);
                    break;
                case EmfPlusRecordType.EmfPlusDrawDriverString:
                    EmfPlusDrawDriverString drawDriverString = (EmfPlusDrawDriverString)rec;
                    string renderString;
                    short[] glyphs = drawDriverString.Glyphs;

                    EmfPlusDriverStringOptionsFlags options = drawDriverString.DriverStringOptionsFlags;
                    TextFont drawFont = EmfPlusFontConverter.ConvertFont(_objectTable.GetFont(drawDriverString.ObjectId));
                    PointF[] positions = drawDriverString.GlyphPos.ToGdiPoints();
                    // The record's matrix is used only when MatrixPresent is positive. Otherwise a
                    // null transform is passed, and the renderer draws without an extra glyph
                    // transform.
                    Transform2D transform = drawDriverString.MatrixPresent > 0 ? MatrixConverter2.ToTransform(drawDriverString.TransformMatrix) : null;

                    int brushObjectId;

                    // When IsColor is set, BrushId is passed through as is. Otherwise the brush
                    // object's ARGB value is passed in the same int.
                    if (drawDriverString.IsColor)
                    {
                        brushObjectId = drawDriverString.BrushId;
                    }
                    else
                    {
                        brushObjectId = EmfPlusBrushFactory.GetBrushColor(_objectTable.GetBrush(drawDriverString.BrushId));
                    }

                    // With the CmapLookup flag set, the glyph values are treated as UTF-16 code
                    // units. Each short becomes two bytes and is decoded as Unicode, so three
                    // glyphs give six bytes and a three-character string.
                    if ((options & EmfPlusDriverStringOptionsFlags.DriverStringOptionsCmapLookup) ==
                        EmfPlusDriverStringOptionsFlags.DriverStringOptionsCmapLookup)
                    {
                        var bytes = new byte[(glyphs.Length * 2)];
                        Buffer.BlockCopy(glyphs, 0, bytes, 0, (glyphs.Length * 2));
                        renderString = System.Text.Encoding.Unicode.GetString(bytes);
                    }
                    else
                    {
                        // Without that flag, each glyph index is mapped back to a character
                        // through the font family's character map, one character per glyph, so the
                        // string is as long as the glyph array.
                        var cmap = drawFont.GetFontFamily().GetCharacterMap();
                        char[] chars = new char[glyphs.Length];
                        for (int j = 0; j < glyphs.Length; j++)
                        {
                            chars[j] = cmap.FindByCode(glyphs[j]).GetChar();

                        }
                        renderString = new string(chars);
                    }

                    // The vertical flag only selects vertical layout. The glyph positions are
                    // still passed through unchanged.
                    bool useVerticalFormat =
                        (options & EmfPlusDriverStringOptionsFlags.DriverStringOptionsVertical) ==
                        EmfPlusDriverStringOptionsFlags.DriverStringOptionsVertical;


                    _renderer.DrawDriverString(renderString, positions, drawFont, useVerticalFormat, brushObjectId, transform);
                    break;
                case EmfPlusRecordType.EmfPlusDrawEllipse:

                    EmfPlusDrawEllipse drawEllipse = (EmfPlusDrawEllipse)rec;
                    _renderer.AddRectanglePath(GraphicsConversions.ToDrawing(drawEllipse.RectData), drawEllipse.ObjectId);
                    break;
                case EmfPlusRecordType.EmfPlusDrawImage:
                    {
                        EmfPlusDrawImage drawImage = (EmfPlusDrawImage)rec;
                        // The image and its attributes come from the object table. The destination
                        // is given as a rectangle here and as points in the DrawImagePoints case,
                        // and the other argument is passed as null.
                        EmfPlusImage image = (EmfPlusImage)_objectTable.GetObject(drawImage.ObjectId);
                        EmfPlusImageAttributes imageAttributes = _objectTable.GetImageAttributes(drawImage.ImageAttributesId);
                        RectangleF sourceRect = GraphicsConversions.ToDrawing(drawImage.SrcRect);
                        RectangleF drawRect = GraphicsConversions.ToDrawing(drawImage.RectData);

                        EmfPlusUnitType sourceUnit = drawImage.SrcUnit;

                        _renderer.DrawEmfPlusImage(image, imageAttributes, sourceRect, drawRect, null, sourceUnit);
                        break;
                    }
                case EmfPlusRecordType.EmfPlusDrawImagePoints:
                    {
                        EmfPlusDrawImagePoints drawImagePoints = (EmfPlusDrawImagePoints)rec;
                        EmfPlusImage image = (EmfPlusImage)_objectTable.GetObject(drawImagePoints.ObjectId);
                        EmfPlusImageAttributes imageAttributes = _objectTable.GetImageAttributes(drawImagePoints.ImageAttributesId);
                        RectangleF sourceRect = GraphicsConversions.ToDrawing(drawImagePoints.SrcRect);
                        // The destination is given as a point array, not a rectangle, so the
                        // renderer receives a null rectangle and these points.
                        PointF[] destRect = drawImagePoints.PointData.ToGdiPoints();
                        EmfPlusUnitType sourceUnit = drawImagePoints.SrcUnit;

                        _renderer.DrawEmfPlusImage(image, imageAttributes, sourceRect, null, destRect, sourceUnit);
                        break;
                    }
                case EmfPlusRecordType.EmfPlusDrawLines:

                    EmfPlusDrawLines drawLines = (EmfPlusDrawLines)rec;
                    // The ClosedShape flag decides whether the polyline is closed. Caps are still
                    // asked for either way, and the cap code does nothing for fewer than two
                    // points.
                    _renderer.AddPolylinePath(drawLines.PointData.ToGdiPoints(), drawLines.ObjectId, drawLines.ClosedShape);

                    RenderLineCapStart(drawLines.ObjectId, drawLines.PointData);
                    RenderLineCapEnd(drawLines.ObjectId, drawLines.PointData);
                    break;
                case EmfPlusRecordType.EmfPlusDrawPath:

                    EmfPlusDrawPath drawPath = (EmfPlusDrawPath)rec;
                    EmfPlusPath path = (EmfPlusPath)_objectTable.GetObject(drawPath.ObjectId);
                    // A path with the R flag set is skipped with continue, which moves on to the
                    // next record, so neither the path nor its caps are drawn.
                    if ((path.PathPointFlags & EmfPlusPathPointFlags.R) == EmfPlusPathPointFlags.R)
                    {
                        continue;
                    }


                    _renderer.AddPathObject(path, drawPath.PenId);

                    // Caps need at least two point types. With none, or only one, the path is
                    // drawn but its caps are skipped.
                    if (path.PathPointTypes == null || path.PathPointTypes.Length <= 1)
                    {
                        continue;
                    }

                    int endPointType = path.PathPointTypes.Length - 1;
                    // The pattern match fails if the last entry is not an EmfPlusPathPointType,
                    // including when it is null. In that case, or when its Type value is 0, no
                    // caps are added.
                    if (!(path.PathPointTypes[endPointType] is EmfPlusPathPointType pointType) ||
                        (int)pointType.Type == 0)
                    {
                        continue;
                    }

                    // Caps for a path use the pen id from the record, not the path's object id,
                    // and are placed using the path's own points.
                    RenderLineCapStart(drawPath.PenId, path.PathPoints);
                    RenderLineCapEnd(drawPath.PenId, path.PathPoints);

                    break;
                case EmfPlusRecordType.EmfPlusDrawPie:
                    EmfPlusDrawPie drawPie = (EmfPlusDrawPie)rec;
                    _renderer.AddPieFigure(drawPie.StartAngle, drawPie.SweepAngle, GraphicsConversions.ToDrawing(drawPie.RectData), (int)drawPie.ObjectId);
                    break;
                case EmfPlusRecordType.EmfPlusDrawRects:
                    EmfPlusDrawRects drawRects = (EmfPlusDrawRects)rec;
                    foreach (RectangleF rectangleF in GraphicsConversions.ToDrawing(drawRects.RectData))
                    {
                        _renderer.AddEllipseFigure(rectangleF, drawRects.ObjectId);
                    }
                    break;
                case EmfPlusRecordType.EmfPlusDrawString:

                    EmfPlusDrawString drawString = (EmfPlusDrawString)rec;
                    EmfPlusFont font = _objectTable.GetFont(drawString.ObjectId);
                    TextFont drawingFont = EmfPlusFontConverter.ConvertFont(font);
                    drawingFont.SetSize(drawingFont.GetSize() * GetEmSizeScale(font, _renderer.GetCurrentState()));
                    // Bit 0x8000 of the flags plays the same role as IsColor in the other records.
                    // When it is set, BrushId is passed as it is; otherwise the color of the brush
                    // object stored under that id is passed.
                    int brushIdx = (drawString.Flags & 0x8000) > 0 ? drawString.BrushId : EmfPlusBrushFactory.GetBrushColor(_objectTable.GetBrush(drawString.BrushId));
                    // A FormatId of -1 means no string format object, and null is passed to the
                    // renderer in its place.
                    EmfPlusStringFormat format = drawString.FormatId != -1
                        ? (EmfPlusStringFormat)_objectTable.GetObject(drawString.FormatId)
                        : null;
                    _renderer.DrawString(drawingFont, brushIdx, format, drawString.LayoutRect, drawString.StringData);
                    break;
                case EmfPlusRecordType.EmfPlusFillClosedCurve:
                    EmfPlusFillClosedCurve fillClosedCurve = (EmfPlusFillClosedCurve)rec;
                    _renderer.AddClosedCurvePath(fillClosedCurve.PointData.ToGdiPoints(), fillClosedCurve.Tension, fillClosedCurve.IsColor, fillClosedCurve.BrushId, fillClosedCurve.Winding);
                    break;
                case EmfPlusRecordType.EmfPlusFillEllipse:
                    EmfPlusFillEllipse fillEllipse = (EmfPlusFillEllipse)rec;
                    _renderer.AddRectangleOutlinePath(GraphicsConversions.ToDrawing(fillEllipse.RectData), fillEllipse.IsColor, fillEllipse.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillPath:

                    EmfPlusFillPath fillPath = (EmfPlusFillPath)rec;
                    EmfPlusPath fpath = (EmfPlusPath)_objectTable.GetObject(fillPath.ObjectId);
                    // As with DrawPath, a fill path with the R flag set is skipped entirely.
                    if ((fpath.PathPointFlags & EmfPlusPathPointFlags.R) == EmfPlusPathPointFlags.R)
                    {
                        continue;
                    }

                    _renderer.DrawPathObjectWithMode(fpath, fillPath.IsColor, fillPath.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillPie:
                    EmfPlusFillPie fillPie = (EmfPlusFillPie)rec;
                    _renderer.AddPieFigureWithMode(fillPie.StartAngle, fillPie.SweepAngle, GraphicsConversions.ToDrawing(fillPie.RectData), fillPie.IsColor, fillPie.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillPolygon:

                    EmfPlusFillPolygon fillPolygon = (EmfPlusFillPolygon)rec;
                    _renderer.AddPolygonFigure(fillPolygon.PointData.ToGdiPoints(), fillPolygon.IsColor, fillPolygon.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillRects:
                    EmfPlusFillRects fillRect = (EmfPlusFillRects)rec;
                    _renderer.AddRectanglesFigure(GraphicsConversions.ToDrawing(fillRect.RectData), fillRect.IsColor, fillRect.BrushId);
                    break;
                case EmfPlusRecordType.EmfPlusFillRegion:

                    EmfPlusFillRegion fillRegion = (EmfPlusFillRegion)rec;
                    break;
                case EmfPlusRecordType.EmfPlusObject:
                    EmfPlusObject emfPlusObject = (EmfPlusObject)rec;
                    // Stores the parsed object under its id. A later object record with the same
                    // id replaces it, and any later draw record that uses that id gets the new
                    // object.
                    _objectTable.SetObject(emfPlusObject.ObjectId, emfPlusObject.ObjectData);

                    break;
                case EmfPlusRecordType.EmfPlusBeginContainer:
                    EmfPlusBeginContainer emfPlusBeginContainer = (EmfPlusBeginContainer)rec;
                    // Pushes a new state that maps SrcRect onto DestRect in the given page unit.
                    // The stack index lets the matching EndContainer pop back to this point.
                    _renderer.PushStateWithRect(emfPlusBeginContainer.PageUnit, GraphicsConversions.ToDrawing(emfPlusBeginContainer.DestRect),
                        GraphicsConversions.ToDrawing(emfPlusBeginContainer.SrcRect), emfPlusBeginContainer.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusBeginContainerNoParams:
                    EmfPlusBeginContainerNoParams beginContainerNoParams = (EmfPlusBeginContainerNoParams)rec;
                    _renderer.PushState(beginContainerNoParams.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusEndContainer:
                    EmfPlusEndContainer endContainer = (EmfPlusEndContainer)rec;
                    // Pops back to the state pushed under this stack index by a BeginContainer
                    // record.
                    _renderer.PopState(endContainer.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusRestore:
                    EmfPlusRestore restore = (EmfPlusRestore)rec;
                    // Restores the state saved by the Save record with the same stack index.
                    _renderer.RestoreState(restore.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusSave:
                    EmfPlusSave save = (EmfPlusSave)rec;
                    _renderer.SaveState(save.StackIndex);
                    break;
                case EmfPlusRecordType.EmfPlusMultiplyWorldTransform:
                    // The matrix is passed through InvertY, with the flip turned on unless
                    // orientation is to be preserved. It is then prepended, so it acts before the
                    // transform that is already current.
                    Transform2D transformMatrix = MatrixConverter2.InvertY(MatrixConverter2.ToTransform(((EmfPlusMultiplyWorldTransform)rec).MatrixData), !_preserveOrientation);
                    _renderer.GetCurrentState().MultiplyTransform(transformMatrix, MatrixOrder.Prepend);
                    break;
                case EmfPlusRecordType.EmfPlusResetWorldTransform:
                    EmfPlusResetWorldTransform resetWorldTransform = (EmfPlusResetWorldTransform)rec;

                    _renderer.GetCurrentState().ResetTransforms();
                    break;
                case EmfPlusRecordType.EmfPlusRotateWorldTransform:
                    EmfPlusRotateWorldTransform rotateWorldTransform = (EmfPlusRotateWorldTransform)rec;
                    _renderer.GetCurrentState().RotateTransform(rotateWorldTransform.Angle, rotateWorldTransform.PostMultipliedMatrix);
                    break;
                case EmfPlusRecordType.EmfPlusScaleWorldTransform:
                    EmfPlusScaleWorldTransform scaleWorldTransform = (EmfPlusScaleWorldTransform)rec;
                    _renderer.GetCurrentState().ScaleTransform(scaleWorldTransform.Sx, scaleWorldTransform.Sy, scaleWorldTransform.PostMultipliedMatrix);
                    break;
                case EmfPlusRecordType.EmfPlusSetPageTransform:
                    EmfPlusSetPageTransform pageTransform = (EmfPlusSetPageTransform)rec;
                    // The page scale is applied equally to X and Y with zero offsets. The unit
                    // type is then stored, and GetEmSizeScale later compares font units against
                    // it.
                    _renderer.GetCurrentState().ApplyScaledTransform(pageTransform.PageUnit, 0, 0, pageTransform.PageScale, pageTransform.PageScale);
                    _renderer.GetCurrentState().SetUnitType(pageTransform.PageUnit);
                    break;
                case EmfPlusRecordType.EmfPlusSetWorldTransform:
                    EmfPlusSetWorldTransform emfPlusSetWorldTransform = (EmfPlusSetWorldTransform)rec;
                    _renderer.GetCurrentState().SetTransform(MatrixConverter2.ToTransform(emfPlusSetWorldTransform.MatrixData));
                    break;
                case EmfPlusRecordType.EmfPlusTranslateWorldTransform:
                    EmfPlusTranslateWorldTransform translateTransform = (EmfPlusTranslateWorldTransform)rec;
                    _renderer.GetCurrentState().TranslateTransform(translateTransform.Dx, translateTransform.Dy,
                        translateTransform.PostMultipliedMatrix);
                    break;
            }
        }
    }

    /// <summary>
    /// Compute EM_Size scale factor
    /// </summary>
    private static float GetEmSizeScale(EmfPlusFont font, GraphicsState2 state)
    {
        if (state.GetUnitType() != font.SizeUnit &&
            state.GetUnitType() == EmfPlusUnitType.UnitTypeDocument &&
            font.SizeUnit == EmfPlusUnitType.UnitTypePoint)
        {
            return 100f / 32f;
        }

        return 1;
    }

    /// <summary>
    /// Draws a custom start cap, and only when every link is present. That means the points are
    /// non-null, the pen exists, its start cap type is Custom, it has custom cap data, and that
    /// data is an EmfPlusCustomLineCapData. Any missing link returns without drawing.
    /// </summary>
    private void RenderLineCapStart(int penObjId, SelneNo.PointF[] points)
    {
        if (points == null)
        {
            return;
        }

        EmfPlusPen pen = _renderer.GetObjectTable().GetPen(penObjId);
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

        if (!(pen.PenData.OptionalData.CustomStartCapData.CustomStartCap.CustomLineCapData is EmfPlusCustomLineCapData customLineCapData))
        {
            return;
        }

        // The outline and fill paths are copied, so the transform below moves the copy's points
        // and the stored cap path can be reused by later records.
        EmfPlusPath line = CopyPath(customLineCapData.OptionalData.OutlineData != null ? customLineCapData.OptionalData.OutlineData.LinePath : null);
        EmfPlusPath filePath = CopyPath(customLineCapData.OptionalData.FillData != null ? customLineCapData.OptionalData.FillData.FillPath : null);

        // The outline is stroked with the pen through AddPathObject, and the fill path is drawn
        // through DrawPathWithPen. Each is drawn only when there are at least two points to set
        // its direction.
        if (line != null && TransformLineCustomCapStart(points, line, pen))
        {
            _renderer.AddPathObject(line, penObjId);
        }

        if (filePath != null && TransformLineCustomCapStart(points, filePath, pen))
        {
            _renderer.DrawPathWithPen(filePath, penObjId);
        }
    }

    /// <summary>
    /// Mirrors RenderLineCapStart, but uses the pen's end cap type and end cap data, and the last
    /// segment of the points.
    /// </summary>
    private void RenderLineCapEnd(int penObjId, SelneNo.PointF[] points)
    {
        if (points == null)
        {
            return;
        }

        EmfPlusPen pen = _renderer.GetObjectTable().GetPen(penObjId);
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

        if (!(pen.PenData.OptionalData.CustomEndCapData.CustomEndCap.CustomLineCapData is EmfPlusCustomLineCapData customLineCapData))
        {
            return;
        }

        EmfPlusPath line = CopyPath(customLineCapData.OptionalData.OutlineData != null ? customLineCapData.OptionalData.OutlineData.LinePath : null);
        EmfPlusPath filePath = CopyPath(customLineCapData.OptionalData.FillData != null ? customLineCapData.OptionalData.FillData.FillPath : null);

        if (line != null && TransformLineCustomCapEnd(points, line, pen))
        {
            _renderer.AddPathObject(line, penObjId);
        }

        if (filePath != null && TransformLineCustomCapEnd(points, filePath, pen))
        {
            _renderer.DrawPathWithPen(filePath, penObjId);
        }
    }

    /// <summary>
    /// Builds a matrix that translates to the last point (with Y moved by the pen width) and scales
    /// by the pen width, then appends a rotation about that point. It returns false, and changes
    /// nothing, for fewer than two points.
    /// </summary>
    private bool TransformLineCustomCapEnd(SelneNo.PointF[] points, EmfPlusPath emfPlusPath, EmfPlusPen pen)
    {
        if (points != null && points.Length > 1)
        {
            SelneNo.Matrix matrix = new SelneNo.Matrix();
            int index = points.Length - 1;
            SelneNo.PointF linePt = points[index - 1];
            SelneNo.PointF lineEndPt = points[index];
            // The angle is the last segment's direction in degrees minus 90. For points (0,0) to
            // (10,0), Atan2 gives 0, so the cap is rotated by -90 degrees.
            float angle = (float)(Math.Atan2(lineEndPt.Y - linePt.Y, lineEndPt.X - linePt.X) * 180d / Math.PI) - 90f;
            matrix.Translate(lineEndPt.X, lineEndPt.Y + pen.PenData.PenWidth);
            matrix.Scale(pen.PenData.PenWidth, pen.PenData.PenWidth);
            matrix.RotateAt(angle, lineEndPt, SelneNo.MatrixOrder.Append);
            // TransformPoints is called on the path's point array and its result is not stored
            // elsewhere, so the copied path's points are what get changed.
            matrix.TransformPoints(emfPlusPath.PathPoints);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same construction as the end cap, but anchored at the first point and using the first
    /// segment.
    /// </summary>
    private bool TransformLineCustomCapStart(SelneNo.PointF[] points, EmfPlusPath emfPlusPath, EmfPlusPen pen)
    {
        if (points != null && points.Length > 1)
        {
            SelneNo.Matrix matrix = new SelneNo.Matrix();

            SelneNo.PointF linePt = points[0];
            SelneNo.PointF lineEndPt = points[1];
            // Here 90 is added instead of subtracted, so the start cap turns the opposite way from
            // the end cap. For points (0,0) to (10,0), the rotation is +90 degrees.
            float angle = (float)(Math.Atan2(lineEndPt.Y - linePt.Y, lineEndPt.X - linePt.X) * 180d / Math.PI) + 90f;
            matrix.Translate(linePt.X, linePt.Y + pen.PenData.PenWidth);
            matrix.Scale(pen.PenData.PenWidth, pen.PenData.PenWidth);
            matrix.RotateAt(angle, linePt, SelneNo.MatrixOrder.Append);
            matrix.TransformPoints(emfPlusPath.PathPoints);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null for a null path, which is how the cap code skips a missing outline or fill.
    /// Otherwise it fills a new point array element by element, so the transform gets its own array
    /// instead of the stored path's array.
    /// </summary>
    private EmfPlusPath CopyPath(EmfPlusPath path)
    {
        if (path == null)
        {
            return null;
        }

        EmfPlusPath emfPlusPath = new EmfPlusPath();
        emfPlusPath.PathPoints = new SelneNo.PointF[path.PathPoints.Length];
        int index = 0;
        foreach (SelneNo.PointF pt in path.PathPoints)
        {
            emfPlusPath.PathPoints[index++] = pt;
        }

        emfPlusPath.PathPointFlags = path.PathPointFlags;
        // The point types array is assigned by reference, not copied. This is enough here because
        // the cap transforms only change point coordinates.
        emfPlusPath.PathPointTypes = path.PathPointTypes;
        emfPlusPath.Version = path.Version;
        return emfPlusPath;
    }
}
