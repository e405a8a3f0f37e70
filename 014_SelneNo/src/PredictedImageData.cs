using SelneNo;

/// <summary>
/// Represents class for 32 bit image data stored with prediction.
/// </summary>
internal sealed class PredictedImageData : RasterBuffer2
{
    /// <summary>
    /// The underlying data.
    /// </summary>
    private DeflateRasterData innerData;

    /// <summary>
    /// Initializes a new instance of the <see cref="PredictedImageData"/> class.
    /// </summary>
    /// <param name="_data">The data.</param>
    /// <param name="_size">The size.</param>
    public PredictedImageData(byte[] _data, Size _size) : base(_size, 32)
    {
        // The inner data holds the planar, delta-coded bytes. This class converts between them and
        // interleaved 4-byte pixels.
        innerData = new DeflateRasterData(_data, _size, 32);
    }

    /// <summary>
    /// Gets a value indicating whether the horizontal predictor is used.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    protected override bool UsesHorizontalPredictor()
        => false;

    /// <summary>
    /// Returns the pixel data.
    /// </summary>
    /// <returns>Byte array</returns>
    public override byte[] GetPixelData()
    {
        return this.innerData.GetPixelData();
    }

    /// <summary>
    /// Reads the underlying data and restores it into the buffer.
    /// </summary>
    /// <param name="_buffer">The buffer.</param>
    internal override void Encode(byte[] _buffer)
    {
        // An empty buffer is left as is, and the inner data is not touched.
        if (_buffer.Length == 0)
        {
            return;
        }

        var tempBufferr = new byte[_buffer.Length];
        // The inner data fills the temporary buffer, which RevertPredictor then modifies in place.
        innerData.Encode(tempBufferr);

        RevertPredictor(tempBufferr, _buffer);
    }

    /// <summary>
    /// Applies the prediction to the input buffer and passes the result to the underlying data.
    /// </summary>
    /// <param name="_input">The input buffer.</param>
    internal override void Decode(byte[] _input)
    {
        if (_input.Length == 0)
        {
            return;
        }

        var tempBuffer = new byte[_input.Length];
        ApplyPredictor(_input, tempBuffer);
        innerData.Decode(tempBuffer);
    }

    private void ApplyPredictor(byte[] input, byte[] output)
    {
        int num2;
        int rowStartPosition = 0;
        int inputPosition = 0;
        int lineLength, widthB;
        int rowBytes;
        int j;
        for (int y = 0; y < GetSize().Height; ++y)
        {
            lineLength = GetSize().Width;
            int num4 = 2 * lineLength, num5 = 3 * lineLength;
            widthB = inputPosition + 4 * GetSize().Width;
            rowBytes = GetRowBytes();
            j = inputPosition;
            num2 = 0;
            // Splits each row of interleaved pixels into four planes of Width bytes each: the
            // fourth byte of every pixel, then the third, and so on.
            while (j < widthB)
            {
                output[num2 + rowStartPosition] = input[j + 3];
                output[num2 + lineLength + rowStartPosition] = input[j + 2];
                output[num2 + num4 + rowStartPosition] = input[j + 1];
                output[num2 + num5 + rowStartPosition] = input[j];
                j += 4;
                num2++;
            }
            // Deltas run from the end of the row back to the start, so each byte is reduced by its
            // still-unmodified left neighbour. They span plane boundaries and wrap as bytes, so
            // 10, 12, 11 becomes 10, 2, 255. The first byte of each row is kept as is.
            num2 = rowBytes - 1;
            for (; num2 > 0; num2--)
            {
                output[num2 + rowStartPosition] -= output[num2 + rowStartPosition - 1];
            }
            // Output rows advance by GetRowBytes, while input rows advance by 4 * Width bytes.
            rowStartPosition += rowBytes;
            inputPosition = widthB;
        }
    }

    private void RevertPredictor(byte[] input, byte[] output)
    {
        int num2 = 0;
        int beginPosition = 0;
        int x, y = 0;
        int count;

        while (y < GetSize().Height)
        {
            int rowStart = num2;
            int hCount = rowStart + GetRowBytes();
            num2++;
            // The running sum goes forward to undo the deltas: each byte adds its already restored
            // left neighbour.
            for (; num2 < hCount; num2++)
            {
                input[num2] += input[num2 - 1];
            }

            x = GetSize().Width;
            int num3 = 2 * x;
            int num4 = 3 * x;
            num2 = rowStart;
            int widthInBytes = 4 * GetSize().Width;
            count = 0;
            // Planes are written back in reversed byte order, so plane 0 becomes the fourth byte
            // of each pixel and plane 3 the first.
            for (int num5 = beginPosition; num5 < beginPosition + widthInBytes; num5 += 4)
            {
                output[num5 + 3] = input[num2 + count];
                output[num5 + 2] = input[num2 + count + x];
                output[num5 + 1] = input[num2 + count + num3];
                output[num5] = input[num2 + count + num4];
                ++count;
            }
            // Input rows are GetRowBytes apart, while output rows are 4 * Width bytes apart.
            num2 = hCount;
            beginPosition += 4 * GetSize().Width;
            y++;
        }
    }
}
