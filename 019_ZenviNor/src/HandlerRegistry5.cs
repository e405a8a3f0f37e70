/*
 * Maps each CadLayerInfo record type to the HeaderCodec instance that handles it, and returns a
 * ChunkSkipper for any type not in the table. The static constructor builds the whole table once,
 * before the first GetHandler call, and nothing adds or removes entries afterwards. Every lookup
 * for a type returns the same codec instance, so any state a codec holds is shared by all records
 * of that type.
 */
using System.Collections.Generic;

internal static class HandlerRegistry5
{
    /// <summary>
    /// Keyed by record type. Dictionary.Add throws on a duplicate key, so each type may appear only
    /// once below; a duplicate would make the type initializer fail and leave the class unusable
    /// for the rest of the process.
    /// </summary>
    private static Dictionary<CadLayerInfo, HeaderCodec> handlers;
    /// <summary>
    /// A single shared instance, returned for every CadLayerInfo value that has no entry below.
    /// </summary>
    private static ChunkSkipper fallbackHandler;

    static HandlerRegistry5()
    {
        HandlerRegistry5.fallbackHandler = new ChunkSkipper();
        HandlerRegistry5.handlers = new Dictionary<CadLayerInfo, HeaderCodec>();

        // The entries cover clipping, comments, end of file, the header, GetDC, drawing and
        // filling records, object definitions, rendering settings, containers, save and restore,
        // the two SetTS records and the world and page transforms. Codec class names give little
        // hint of the record they serve, so trace a record type through this table rather than by
        // name.
        handlers.Add(CadLayerInfo.OffsetClip, new Vector2Serializer2());
        handlers.Add(CadLayerInfo.ResetClip, new PassThroughCodec());
        handlers.Add(CadLayerInfo.SetClipPath, new ReferenceSerializer3());
        handlers.Add(CadLayerInfo.SetClipRect, new PayloadSerializer2());
        handlers.Add(CadLayerInfo.SetClipRegion, new DfvWrapperSerializer());
        handlers.Add(CadLayerInfo.Comment, new BlockDeserializer());
        handlers.Add(CadLayerInfo.EndOfFile, new DataWrapperSerializer());
        handlers.Add(CadLayerInfo.GetDC, new ObjectConverter2());
        handlers.Add(CadLayerInfo.Header, new BinaryReaderWriterSerializer());
        handlers.Add(CadLayerInfo.Clear, new XtsStreamSerializer());
        handlers.Add(CadLayerInfo.DrawArc, new RectGradientCodec());
        handlers.Add(CadLayerInfo.DrawBeziers, new DataSerializer3());
        handlers.Add(CadLayerInfo.DrawClosedCurve, new FloatPayloadSerializer());
        handlers.Add(CadLayerInfo.DrawCurve, new ScanRecordSerializer());
        handlers.Add(CadLayerInfo.DrawDriverString, new LayerSerializer());
        handlers.Add(CadLayerInfo.DrawEllipse, new ConditionalPayloadSerializer());
        handlers.Add(CadLayerInfo.DrawImage, new ObjectDataSerializer());
        handlers.Add(CadLayerInfo.DrawImagePoints, new RecordFormatHandler());
        handlers.Add(CadLayerInfo.DrawLines, new ObjectSerializer5());
        handlers.Add(CadLayerInfo.DrawPath, new CxiSerializer());
        handlers.Add(CadLayerInfo.DrawPie, new RotationDataHandler());
        handlers.Add(CadLayerInfo.DrawRects, new ArraySerializer());
        handlers.Add(CadLayerInfo.DrawString, new EntityCodec2());
        handlers.Add(CadLayerInfo.FillClosedCurve, new PropertyBlockSerializer());
        handlers.Add(CadLayerInfo.FillEllipse, new ObjectSerializer8());
        handlers.Add(CadLayerInfo.FillPath, new IndexedValueSerializer());
        handlers.Add(CadLayerInfo.FillPie, new TransformedShapeCodec());
        handlers.Add(CadLayerInfo.FillPolygon, new DataBlockSerializer2());
        handlers.Add(CadLayerInfo.FillRects, new PayloadSerializer6());
        handlers.Add(CadLayerInfo.FillRegion, new ValueSerializer4());
        handlers.Add(CadLayerInfo.Object, new EntrySerializer());
        handlers.Add(CadLayerInfo.SerializableObject, new RecordReader19());
        handlers.Add(CadLayerInfo.SetAntiAliasMode, new FplCodec());
        handlers.Add(CadLayerInfo.SetCompositingMode, new PlaceholderSerializer());
        handlers.Add(CadLayerInfo.SetCompositingQuality, new EmptyRecordCodec());
        handlers.Add(CadLayerInfo.SetInterpolationMode, new EnfSerializer());
        handlers.Add(CadLayerInfo.SetPixelOffsetMode, new KipSerializer());
        handlers.Add(CadLayerInfo.SetRenderingOrigin, new PairSerializer3());
        handlers.Add(CadLayerInfo.SetTextContrast, new TypedObjectCodec());
        handlers.Add(CadLayerInfo.SetTextRenderingHint, new ZkoCodec());
        // Both container-begin forms, EndContainer, Restore and Save each have their own codec
        // instance, so changing one does not affect the others.
        handlers.Add(CadLayerInfo.BeginContainer, new BeginContainerSerializer());
        handlers.Add(CadLayerInfo.BeginContainerNoParams, new IntegerFieldSerializer());
        handlers.Add(CadLayerInfo.EndContainer, new RefValueSerializer());
        handlers.Add(CadLayerInfo.Restore, new IntegerSerializer());
        handlers.Add(CadLayerInfo.Save, new WrappedValueSerializer3());
        handlers.Add(CadLayerInfo.SetTSClip, new RectangleArraySerializer());
        handlers.Add(CadLayerInfo.SetTSGraphics, new FrameRecordSerializer());
        handlers.Add(CadLayerInfo.MultiplyWorldTransform, new EntitySerializer());
        handlers.Add(CadLayerInfo.ResetWorldTransform, new WrappedStreamHandler());
        handlers.Add(CadLayerInfo.RotateWorldTransform, new RotateTransformSerializer());
        handlers.Add(CadLayerInfo.ScaleWorldTransform, new OffsetCodec());
        handlers.Add(CadLayerInfo.SetPageTransform, new SingleValueSerializer());
        handlers.Add(CadLayerInfo.SetWorldTransform, new ColorTableSerializer());
        handlers.Add(CadLayerInfo.TranslateWorldTransform, new PointPayloadHandler());
    }

    /// <summary>
    /// Never returns null: an unmapped type gets the fallback skipper, so the result alone does not
    /// tell callers whether the type was recognized.
    /// </summary>
    public static HeaderCodec GetHandler(CadLayerInfo recordType)
    {
        HeaderCodec handler;
        if (handlers.ContainsKey(recordType))
        {
            handler = handlers[recordType];
        }
        else
        {
            handler = fallbackHandler;
        }
        return handler;
    }
}
