/*
 * Splits row conversion into two abstract paths: rows go to TransformRgb565 when the target format
 * is Rgb16Bpp565 and to TransformStandard otherwise. InitializeFormat caches that choice, so until
 * it runs isRgb565 is false and every row takes the standard path.
 */
using Aspose.PSD;

internal abstract class PixelTransformBase : PixelConverterBase
{
    private bool isRgb565;

    protected abstract void TransformStandard(byte[] input, int inputOffset, int start, int end, int count, byte[] output, int outputOffset, int outputCount);

    protected abstract void TransformRgb565(byte[] input, int inputOffset, int start, int end, int count, byte[] output, int outputOffset, int outputCount);

    protected PixelTransformBase()
    {
    }

    protected override void ConvertRow(byte[] input, int inputOffset, int start, int end, int count, byte[] output, int outputOffset, int outputCount)
    {
        if (!isRgb565)
        {
            TransformStandard(input, inputOffset, start, end, count, output, outputOffset, outputCount);
        }
        else
        {
            TransformRgb565(input, inputOffset, start, end, count, output, outputOffset, outputCount);
        }
    }

    protected override void InitializeFormat()
    {
        isRgb565 = targetFormat == PixelDataFormat.Rgb16Bpp565;
    }
}
