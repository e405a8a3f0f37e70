using System.IO;
using Aspose.PSD;

/// <summary>
/// Handles images with four color channels.
/// </summary>
internal sealed class CmykRowDecoder2 : ArgbRowReader
{
	private byte previousFirst;
	private byte previousSecond;
	private byte previousThird;
	private byte previousFourth;
	private MemoryStream stream;
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykRowDecoder2"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="shift">The shift.</param>
    /// <param name="bitDepth">The bit depth.</param>
    /// <param name="scanLineSize">The scan line size.</param>
    /// <param name="bounds">The bounds.</param>
    public CmykRowDecoder2(MemoryStream stream, int shift, int bitDepth, int scanLineSize, Rectangle bounds) : base(stream, shift, bitDepth, scanLineSize, bounds)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Gets the color components values in processed row and inserts them into the specified array in specified position.
    /// </summary>
    /// <param name="array">The array to be completed.</param>
    /// <param name="destinationIndex">The starting destination index.</param>
    /// <param name="source">The color components values of the processing row.</param>
    /// <param name="startPosition">The first byte to be processed.</param>
    /// <param name="count">The processing bytes count.</param>
    /// <param name="pixelCount">The count of pixels to emit.</param>
    protected override void EmitRun(object array, ref int destinationIndex, System.Collections.Generic.IList<byte> source, int startPosition, int count, int pixelCount)
    {
        int fourth, first, second, third, index;
        int[] pixels = (int[])array;
        first = previousFirst;
        second = previousSecond;
        third = previousThird;
        fourth = previousFourth;
        if (stream != null) // RGBA
        {
            for (index = 0; index < pixelCount; index++)
            {
                first = (byte)(source[startPosition] + first);
                second = (byte)(source[startPosition + 1] + second);
                third = (byte)(source[startPosition + 2] + third);
                fourth = (byte)(source[startPosition + 3] + fourth);
                int red = first << 24;
                int green = second << 16;
                int blue = third << 8;
                int color = red | green | blue | fourth;
                pixels[destinationIndex++] = color;
                startPosition += aioo;
            }
        }
        else // CMYK
        {
            for (int pixel = 0; pixel < pixelCount; pixel++)
            {
                first = (byte)(source[startPosition] + first);
                second = (byte)(source[startPosition + 1] + second);
                third = (byte)(source[startPosition + 2] + third);
                fourth = (byte)(source[startPosition + 3] + fourth);
                int red = (255 - first) * (255 - fourth) / 255;
                int green = (255 - second) * (255 - fourth) / 255;
                int blue = (255 - third) * (255 - fourth) / 255;
                int color = -16777216 | red << 16 | green << 8 | blue;
                pixels[destinationIndex++] = color;
                startPosition += aioo;
            }
        }

        previousFirst = (byte)first;
        previousSecond = (byte)second;
        previousThird = (byte)third;
        previousFourth = (byte)fourth;
    }

    /// <summary>
    /// Resets the color cache.
    /// </summary>
    protected override void BeginRow()
    {
        previousFirst = 0;
        previousSecond = 0;
        previousThird = 0;
        previousFourth = 0;
    }

    /// <summary>
    /// Handles the row.
    /// </summary>
    /// <param name="row">The cached row.</param>
    /// <param name="startPosition">The first byte to be processed.</param>
    /// <param name="count">The bytes processing count.</param>
    /// <param name="pixelCount">The count of pixels to process.</param>
    protected override void EmitRowBytes(System.Collections.Generic.IList<byte> row, int startPosition, int count, int pixelCount)
    {
        int first = previousFirst;
        int second = previousSecond;
        int third = previousThird;
        int fourth = previousFourth;
        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            first = (byte)(row[startPosition] + first);
            second = (byte)(row[startPosition + 1] + second);
            third = (byte)(row[startPosition + 2] + third);
            fourth = (byte)(row[startPosition + 3] + fourth);
            startPosition += aioo;
        }

        previousFirst = (byte)first;
        previousSecond = (byte)second;
        previousThird = (byte)third;
        previousFourth = (byte)fourth;
    }
}
