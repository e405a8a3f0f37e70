/*
 * Applies a point element during rendering: Process accepts only a PointNode and shifts the
 * current transform of the DrawingCanvas from GetBrush by that point's X and Y.
 */
using System;

internal sealed class PointHandler : ProcessorBase2
{
    public override void
    Process(Element5 tgaImageFormat, bool writeDefaultValues,
            IRenderState writer)
    {
        PointNode geometryBasedImage = tgaImageFormat as PointNode;
        // Any other element type is rejected with an ArgumentException naming both types.
        if (geometryBasedImage == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) +
                                        tgaImageFormat.GetType().Name);
        }

        DrawingCanvas jsonObjectWriter = writer.GetBrush();

        jsonObjectWriter.OffsetCurrentTransform(geometryBasedImage.GetPoint().X, geometryBasedImage.GetPoint().Y);
    }
}
