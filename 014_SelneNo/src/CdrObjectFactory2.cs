/*
 * Maps CDR object types to the record processor types that handle them, and creates a new
 * processor for a given object on request.
 */
using System;
using SelneNo.FileFormats.Cdr.Objects;

internal static class CdrObjectFactory2
{
    /// <summary>
    /// Keys are matched against the object's exact runtime type, so a subclass of a listed type
    /// finds no entry unless it is listed itself.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<System.Type, System.Type> handlerTypes = new System.Collections.Generic.Dictionary<System.Type, System.Type>()
    {
        { typeof(CdrVersion), typeof(CdrVersionHandler) }, { typeof(CdrMcfg), typeof(CdrMcfgReader) }, { typeof(CdrFill), typeof(CdrFillParser) },
        { typeof(CdrOutline), typeof(OutlineRecordReader) }, { typeof(CdrStyle), typeof(CdrStyleReader) }, { typeof(CdrArrow), typeof(EmptyCdrVisitor2) },
        { typeof(CdrBbox), typeof(CdrBboxReader) }, { typeof(CdrListObjects), typeof(CdrListObjectParser) }, { typeof(CdrPpdt), typeof(CdrPpdtParser) },
        { typeof(CdrTransforms), typeof(TransformsLoader) }, { typeof(CdrEllipse), typeof(CdrEllipseReader) }, { typeof(CdrRectangle), typeof(CdrRectangleHandler) },
        { typeof(CdrCurve), typeof(CdrCurvePointsReader) }, { typeof(CdrPathObject), typeof(PathObjectReader) }, { typeof(CdrPolygon), typeof(CdrPolygonHandler) },
        { typeof(CdrBmp), typeof(CdrBitmapReader) }, { typeof(CdrPathObject2), typeof(CdrPolygonReader) }, { typeof(CdrText), typeof(CdrTextReader) },
        { typeof(CdrArtisticText), typeof(CdrArtisticTextHandler) }, { typeof(CdrParagraph), typeof(CdrParagraphHandler2) }, { typeof(CdrFont), typeof(CdrFontReader) },
        { typeof(CdrSpnd), typeof(CdrTextIndexHandler) }, { typeof(CdrFillTransform), typeof(CdrFillTransformReader) }, { typeof(CdrPattern), typeof(CdrPatternReader) },
        { typeof(CdrVectorPattern), typeof(CdrVectorPatternReader) }, { typeof(CdrPolygonTransform), typeof(PolygonTransformRecordHandler) }, { typeof(CdrGenericGraphicObject), typeof(CdrNoOpRenderer) },
        { typeof(CdrBlendObject), typeof(BitmapChunkParser) }, { typeof(LayerIndexedObject), typeof(CdrPositionAdjuster) }
    };

    /// <summary>
    /// Returns null when the object's type has no entry. Otherwise each call builds a fresh
    /// processor through the mapped type's parameterless constructor, and Activator throws if that
    /// constructor is missing.
    /// </summary>
    internal static RecordProcessorBase CreateHandler(CdrObject cdrObject)
    {
        if (!handlerTypes.ContainsKey(cdrObject.GetType()))
        {
            return null;
        }
        // The cast throws InvalidCastException if a mapped type does not derive from
        // RecordProcessorBase.
        return (RecordProcessorBase)Activator.CreateInstance(handlerTypes[cdrObject.GetType()]);
    }
}
