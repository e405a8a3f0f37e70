/// <summary>
/// Copies image effects onto a shape: border stroke, grayscale, brightness and contrast, plus the
/// chroma key only when it is not empty; null effects leave the shape unchanged.
/// </summary>
internal sealed class WordImageEffectsApplier : WatermarkShapeBuilder
{
    private static void ApplyImageEffects(
        ZenbeMex.Drawing.Shape shape,
        GalnoRas.Watermark.Options.WordProcessing.WordProcessingImageEffects effects)
    {
        if (effects != null)
        {
            WatermarkShapeBuilder.ApplyStroke(shape, effects.BorderLineFormat);
            shape.ImageData.GrayScale = effects.GrayScale;
            if (!effects.ChromaKey.IsEmpty)
                shape.ImageData.ChromaKey = ColorConverter.ToDrawingColor(effects.ChromaKey);
            shape.ImageData.Brightness = effects.Brightness;
            shape.ImageData.Contrast = effects.Contrast;
        }
    }
}
