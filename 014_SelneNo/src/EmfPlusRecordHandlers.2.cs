/*
 * Maps each EMF+ record type to one shared serializer instance for reading and writing records.
 * The table is filled once in the static constructor. GetHandler looks up a type and falls back to
 * a single SkipHandler for any type not in the table, so it never returns null for unlisted types.
 * The same handler object is returned to every caller for a given type.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

internal static class EmfPlusRecordHandlers
{
    /// <summary>
    /// One handler instance per listed record type, shared by every lookup.
    /// </summary>
    private static readonly Dictionary<EmfPlusRecordType, EmfPlusRecordSerializer> RecordsTypeRaw;
    /// <summary>
    /// Returned for every record type absent from the table.
    /// </summary>
    private static readonly SkipHandler UnknownRecordTypeRaw;

    static EmfPlusRecordHandlers()
    {
        // The static constructor runs once before the first use of the class. Dictionary.Add
        // throws on a repeated key, so listing a record type twice would make the class fail to
        // initialise.
        UnknownRecordTypeRaw = new SkipHandler();
        RecordsTypeRaw = new Dictionary<EmfPlusRecordType, EmfPlusRecordSerializer>();
        // Clip records: offset, reset, and set by path, rectangle or region.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusOffsetClip, new EmfPlusOffsetClipRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusResetClip, new RecordHandler2());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetClipPath, new ClipPathRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetClipRect, new EmfPlusSetClipRectRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetClipRegion, new EmfPlusSetClipRegionCodec());
        // Control records: comment, end of file, GetDc and header.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusComment, new EmfPlusCommentReader());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusEndOfFile, new EmfPlusEndOfFileRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusGetDc, new EmfPlusGetDcHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusHeader, new EmfPlusHeaderRaw());
        // Drawing records for clears, arcs, curves, strings, images, lines, paths, pies and
        // rectangles.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusClear, new EmfPlusClearHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawArc, new ArcRecordHandler2());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawBeziers, new EmfPlusDrawBeziersRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawClosedCurve, new EmfPlusDrawClosedCurveHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawCurve, new EmfPlusDrawCurveRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawDriverString, new EmfPlusDrawDriverSerializer());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawEllipse, new EmfPlusDrawEllipseRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawImage, new DrawImageRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawImagePoints, new EmfPlusDrawImagePointsHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawLines, new EmfPlusDrawLinesHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawPath, new EmfPlusDrawPathHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawPie, new PieRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawRects, new EmfPlusDrawRectsCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusDrawString, new EmfPlusDrawStringHandler());
        // Fill records for closed curves, ellipses, paths, pies, polygons, rectangles and regions.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillClosedCurve, new EmfPlusFillClosedCurveCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillEllipse, new EmfPlusFillEllipseHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillPath, new FillPathRecordCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillPie, new FillPieHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillPolygon, new EmfPlusFillPolygonHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillRects, new EmfPlusFillRectsHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusFillRegion, new FillRegionRecordHandler());
        // Object definitions and serializable objects.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusObject, new EmfPlusObjectRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSerializableObject, new EmfPlusObjectReader());
        // Property records for anti-aliasing, compositing, interpolation, pixel offset, rendering
        // origin and text rendering.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetAntiAliasMode, new EmfPlusAntiAliasModeHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetCompositingMode, new EmfPlusCompositingModeHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetCompositingQuality, new EmfPlusSetCompositingQualityRaw());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetInterpolationMode, new InterpolationModeRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetPixelOffsetMode, new PixelOffsetModeHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetRenderingOrigin, new RenderingOriginHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetTextContrast, new EmfPlusSetTextContrastHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetTextRenderingHint, new EmfPlusSetTextRenderingHintHandler());
        // State records for containers, save and restore, and terminal-services clip and graphics.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusBeginContainer, new BeginContainerRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusBeginContainerNoParams, new EmfPlusContainerRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusEndContainer, new EmfPlusEndContainerCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusRestore, new EmfPlusRestoreSerializer());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSave, new EmfPlusSaveCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetTsClip, new EmfPlusSetTsClipSerializer());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetTsGraphics, new SetTsGraphicsHandler());
        // Page and world-transform records.
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusMultiplyWorldTransform, new EmfPlusMultiplyWorldTransformCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusResetWorldTransform, new EmfPlusResetWorldTransformCodec());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusRotateWorldTransform, new EmfPlusRotateWorldTransformHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusScaleWorldTransform, new ScaleWorldTransformHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetPageTransform, new PageTransformRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusSetWorldTransform, new SetWorldTransformRecordHandler());
        RecordsTypeRaw.Add(EmfPlusRecordType.EmfPlusTranslateWorldTransform, new EmfPlusTranslateWorldTransformHandler());
    }

    public static EmfPlusRecordSerializer GetHandler(EmfPlusRecordType type)
    {
        EmfPlusRecordSerializer _type;
        // Checks for the key first so an unlisted type returns the skip handler instead of the
        // indexer throwing KeyNotFoundException.
        if (RecordsTypeRaw.ContainsKey(type))
        {
            _type = RecordsTypeRaw[type];
        }
        else
        {
            _type = UnknownRecordTypeRaw;
        }

        return _type;
    }
}
