/*
 * Maps each EMF+ record type to the codec object that handles it, for lookup by record type. The
 * static constructor creates one codec instance per registered type and stores it in a dictionary
 * that is only read afterwards. GetHandler returns that instance, or the single shared
 * SkipRecordHandler2 for any type that has no entry. The same instance comes back on every lookup,
 * so any state a codec keeps is shared by all of its callers.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

using System.Collections.Generic;
internal static class EmfPlusRecordHandlers
{
    /// <summary>
    /// Filled once in the static constructor. Keys must be unique: Dictionary.Add throws on a
    /// repeated key, which here would surface as a TypeInitializationException and leave the whole
    /// class unusable.
    /// </summary>
    private static Dictionary<EmfPlusRecordType, EmfPlusRecordCodec> actionsByRecords;

    /// <summary>
    /// Fallback returned for every unregistered record type; one instance serves all of them.
    /// </summary>
    private static SkipRecordHandler2 genericPlusRecordAction;

    /// <summary>
    /// Runs once, before the first call to GetHandler. Supporting a new record type means adding
    /// one Add line here with a key not used before.
    /// </summary>
    static EmfPlusRecordHandlers()
    {
        genericPlusRecordAction = new SkipRecordHandler2();

        actionsByRecords = new Dictionary<EmfPlusRecordType, EmfPlusRecordCodec>();

        // Clipping record types.
        actionsByRecords.Add(EmfPlusRecordType.OffsetClip, new EmfPlusOffsetClipHandler());
        actionsByRecords.Add(EmfPlusRecordType.ResetClip, new ResetClipRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetClipPath, new EmfPlusSetClipPathHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetClipRect, new EmfPlusSetClipRectHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetClipRegion, new EmfPlusClipRegionHandler());

        // Comment, end-of-file, GetDc and header record types.
        actionsByRecords.Add(EmfPlusRecordType.Comment, new EmfPlusCommentReader());
        actionsByRecords.Add(EmfPlusRecordType.EndOfFile, new EmfPlusEndOfFileHandler());
        actionsByRecords.Add(EmfPlusRecordType.GetDc, new EmfPlusGetDcCodec());
        actionsByRecords.Add(EmfPlusRecordType.Header, new EmfPlusHeaderRecordHandler());

        actionsByRecords.Add(EmfPlusRecordType.Clear, new EmfPlusClearRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawArc, new EmfPlusDrawArcHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawBeziers, new DrawBeziersRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawClosedCurve, new DrawClosedCurveRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawCurve, new EmfPlusDrawCurveHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawDriverString, new DrawDriverStringHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawEllipse, new EmfPlusDrawEllipseCodec());
        actionsByRecords.Add(EmfPlusRecordType.DrawImage, new EmfPlusDrawImageCodec());
        actionsByRecords.Add(EmfPlusRecordType.DrawImagePoints, new DrawImagePointsRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawLines, new EmfPlusDrawLinesHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawPath, new EmfPlusDrawPathHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawPie, new EmfPlusDrawPieHandler());
        actionsByRecords.Add(EmfPlusRecordType.DrawRects, new EmfPlusDrawRectsCodec());
        actionsByRecords.Add(EmfPlusRecordType.DrawString, new EmfPlusDrawStringHandler());
        actionsByRecords.Add(EmfPlusRecordType.FillClosedCurve, new EmfPlusFillClosedCurveHandler());
        actionsByRecords.Add(EmfPlusRecordType.FillEllipse, new EmfPlusFillEllipseHandler());
        actionsByRecords.Add(EmfPlusRecordType.FillPath, new EmfPlusFillPathHandler());
        actionsByRecords.Add(EmfPlusRecordType.FillPie, new FillPieRecordCodec());
        actionsByRecords.Add(EmfPlusRecordType.FillPolygon, new FillPolygonHandler());
        actionsByRecords.Add(EmfPlusRecordType.FillRects, new EmfPlusFillRectsHandler());
        actionsByRecords.Add(EmfPlusRecordType.FillRegion, new EmfPlusFillRegionHandler());

        // Object definition records; Object and SerializableObject are handled by different codec
        // classes.
        actionsByRecords.Add(EmfPlusRecordType.Object, new EmfPlusObjectRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.SerializableObject, new EmfPlusObjectReader());

        // Rendering-quality and text property setters.
        actionsByRecords.Add(EmfPlusRecordType.SetAntiAliasMode, new EmfPlusAntiAliasHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetCompositingMode, new EmfPlusCompositingModeHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetCompositingQuality, new CompositingQualityRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetInterpolationMode, new EmfPlusInterpolationModeHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetPixelOffsetMode, new EmfPlusPixelOffsetHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetRenderingOrigin, new EmfPlusRenderingOriginHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetTextContrast, new SetTextContrastHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetTextRenderingHint, new EmfPlusTextHintRecordHandler());

        // Container, Save/Restore and SetTs* record types.
        actionsByRecords.Add(EmfPlusRecordType.BeginContainer, new RecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.BeginContainerNoParams, new BeginContainerNoParamsRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.EndContainer, new EndContainerHandler());
        actionsByRecords.Add(EmfPlusRecordType.Restore, new EmfPlusRestoreHandler());
        actionsByRecords.Add(EmfPlusRecordType.Save, new SaveRecordHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetTsClip, new EmfPlusSetTsClipHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetTsGraphics, new EmfPlusSetTsGraphicsHandler());

        // World and page transform record types.
        actionsByRecords.Add(EmfPlusRecordType.MultiplyWorldTransform, new EmfPlusMultiplyWorldTransformHandler());
        actionsByRecords.Add(EmfPlusRecordType.ResetWorldTransform, new EmfPlusResetWorldTransformHandler());
        actionsByRecords.Add(EmfPlusRecordType.RotateWorldTransform, new RotateWorldTransformCodec());
        actionsByRecords.Add(EmfPlusRecordType.ScaleWorldTransform, new ScaleWorldTransformCodec());
        actionsByRecords.Add(EmfPlusRecordType.SetPageTransform, new EmfPlusSetPageTransformHandler());
        actionsByRecords.Add(EmfPlusRecordType.SetWorldTransform, new EmfPlusSetWorldTransformHandler());
        actionsByRecords.Add(EmfPlusRecordType.TranslateWorldTransform, new EmfPlusTranslateHandler());
    }


    /// <summary>
    /// Returns the registered codec for type, or genericPlusRecordAction when there is none. Every
    /// stored value is a fresh non-null instance, so the result is never null. That holds even for
    /// enum values outside the named members, because they simply miss the lookup.
    /// </summary>
    public static EmfPlusRecordCodec GetHandler(EmfPlusRecordType type)
    {
        // ContainsKey followed by the indexer does two lookups. The indexer cannot throw here,
        // because the key was just found and the map is not changed after construction.
        if (actionsByRecords.ContainsKey(type))
        {
            return actionsByRecords[type];
        }
        else
        {
            return genericPlusRecordAction;
        }
    }
}
