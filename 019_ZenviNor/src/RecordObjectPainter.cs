/*
 * Turns one object record into a graphics object and stores it in the render state. The record's
 * style picks both the type its data is cast to and the build method that runs: brush, pen, path,
 * region, image, font, string format, image attributes or custom line cap. Every branch stores the
 * built object together with the data that produced it, under the id taken from the record's type
 * byte. Invalid and unknown styles throw instead of storing.
 */
using System;

/// <summary>
/// Creates graphics objects from object records and stores them in the render state.
/// </summary>
internal sealed class RecordObjectPainter : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        EmfPlusRecord record = (EmfPlusRecord)header;
        // Only dual-mode records are checked here: one without data is skipped and nothing is
        // stored.
        if (record.IsDualMode() && record.GetData() == null)
        {
            return;
        }

        // This id keys the stored object in the render state; what happens when it is already in
        // use is decided by StoreObject.
        int objectId = record.GetTypeByte();
        switch (record.GetStyle())
        {
            case EmfObjectType.ObjectTypeInvalid:
                // An invalid object type throws NotSupportedException rather than being skipped.
                throw new NotSupportedException(ResourceStrings2.GetString(-922808383));
            case EmfObjectType.ObjectTypeBrush:
                // Each cast takes the data type from the style, so data of another type throws
                // InvalidCastException.
                BrushDefinition brush = (BrushDefinition)record.GetData();
                DisposableResource createdBrush = brush.CreateBrush();
                // Both the built object and its definition are stored, so the state keeps the data
                // behind each object.
                state.StoreObject(objectId, createdBrush, brush);
                return;
            case EmfObjectType.ObjectTypePen:
                PenRecord2 pen = (PenRecord2)record.GetData();
                Pen4 createdPen = pen.BuildPen();
                state.StoreObject(objectId, createdPen, pen);
                return;
            case EmfObjectType.ObjectTypePath:
                EntityRecord3 path = (EntityRecord3)record.GetData();
                PathBuilder5 createdPath = path.BuildCadObject();
                state.StoreObject(objectId, createdPath, path);
                return;
            case EmfObjectType.ObjectTypeRegion:
                RegionRecord region = (RegionRecord)record.GetData();
                StoreHandle createdRegion = region.FirstShape();
                state.StoreObject(objectId, createdRegion, region);
                return;
            case EmfObjectType.ObjectTypeImage:
                ItemPair image = (ItemPair)record.GetData();
                // Only the first item of the pair builds the loader, but the whole pair is stored
                // as the source.
                ImageLoaderBase createdImage = image.GetFirst().CreateLoader();
                state.StoreObject(objectId, createdImage, image);
                return;
            case EmfObjectType.ObjectTypeFont:
                ShapeRecord font = (ShapeRecord)record.GetData();
                TextFont createdFont = font.Build();
                state.StoreObject(objectId, createdFont, font);
                return;
            case EmfObjectType.ObjectTypeStringFormat:
                TextStyleDescriptor format = (TextStyleDescriptor)record.GetData();
                RenderState3 createdFormat = format.BuildTextFormat();
                state.StoreObject(objectId, createdFormat, format);
                return;
            case EmfObjectType.ObjectTypeImageAttributes:
                RecordValue attributes = (RecordValue)record.GetData();
                GraphicsState2 createdAttributes = attributes.ToRecord();
                state.StoreObject(objectId, createdAttributes, attributes);
                return;
            case EmfObjectType.ObjectTypeCustomLineCap:
                LineCapRecord lineCap = (LineCapRecord)record.GetData();
                GraphicsContext createdLineCap = lineCap.CreateLineCap();
                state.StoreObject(objectId, createdLineCap, lineCap);
                return;
            default:
                // Any style without a case throws, so a new object type needs its own branch here.
                throw new ArgumentOutOfRangeException();
        }
    }
}
