/*
 * Draws one raster transfer record. It reads a source rectangle, a destination rectangle and a
 * raster operation from the record, gets a source image and passes everything to DrawRaster. When
 * IsSignatureValid returns true, the image comes from the record's nested header. Otherwise
 * CreateSourceImage copies the whole screen of the device context into a new image, and RenderCore
 * disposes that image after drawing, even if DrawRaster throws.
 */
using System;

internal sealed class BitmapDrawCommand : BitmapRenderer2
{
    internal override void RenderCore(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        // The double cast through object throws InvalidCastException if the shape is not a
        // TrailerRecord.
        TrailerRecord record = (TrailerRecord)(object)shape;
        IntRectangle sourceRect = new IntRectangle((int)record.GetSecondCode(), (int)record.GetFirstCode(), (int)record.GetThirdShort(), (int)record.GetThirdShort());
        IntRectangle destinationRect = new IntRectangle((int)record.GetFourthCode(), (int)record.GetThirdCode(), (int)record.GetThirdShort(), (int)record.GetThirdShort());
        RasterOperation operation = record.GetHandleData();
        RasterImage3 image = CreateSourceImage(record.IsSignatureValid(), record.GetNestedRecord(), context);
        try
        {
            DrawRaster(operation, image, sourceRect, destinationRect, record.IsSignatureValid(), bridge, context);
        }
        finally
        {
            // Only the captured copy of the screen is owned here.
            if (!record.IsSignatureValid())
            {
                image.Dispose();
            }
        }
    }

    private RasterImage3 CreateSourceImage(bool useEmbedded, HeaderRecord header, DeviceContext2 context)
    {
        if (useEmbedded)
        {
            return header.Serialize();
        }
        // The captured image always has the full screen size the context reports, whatever the two
        // rectangles are.
        RasterImage3 image = new RasterImage3(context.GetScreenWidth(), context.GetScreenHeight());
        using (RenderBridge canvas = RenderBridge.FromHandle(image))
        {
            canvas.SetShader(HintMode.AntiAlias);
            canvas.SetBounds(Clip.Replace);
            canvas.Blit((Canvas2)context.GetPrimaryFont(), new IntRectangle(0, 0, context.GetScreenWidth(), context.GetScreenHeight()));
        }
        return image;
    }
}
