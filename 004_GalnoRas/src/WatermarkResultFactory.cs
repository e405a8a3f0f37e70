using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;

/// <summary>Creates results for found watermarks.</summary>
internal static class WatermarkResultFactory
{
    /// <summary>
    /// Creates a text or image watermark result for the given watermark.
    /// </summary>
    /// <param name="watermark">The found watermark.</param>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="alignment">The alignment of the watermark.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="position">The position of the watermark.</param>
    /// <returns>The created result.</returns>
    public static BaseWatermarkResult CreateWatermarkResult(GalnoRas.Watermark.Watermark watermark, int? pageNumber, WatermarkAlignment alignment, double x, double y, double width, double height, WatermarkPosition position)
    {
        BaseWatermarkResult result;
        TextWatermark textWatermark = watermark as TextWatermark;
        if (textWatermark != null)
        {
            TextWatermarkResult textResult = new TextWatermarkResult { Text = textWatermark.Text };
            textResult.SetRotation(watermark.RotateAngle);
            textResult.SetPageNumber(pageNumber);
            textResult.SetWatermarkImplementation(alignment);
            textResult.SetWatermarkPosition(position);
            result = textResult;
        }
        else
        {
            ImageWatermarkResult imageResult = new ImageWatermarkResult();
            imageResult.SetRotation(watermark.RotateAngle);
            imageResult.SetPageNumber(pageNumber);
            imageResult.SetWatermarkImplementation(alignment);
            imageResult.SetWatermarkPosition(position);
            result = imageResult;
        }

        result.SetBounds((int)x, (int)y, (int)width, (int)height);
        return result;
    }
}
