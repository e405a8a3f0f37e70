/// <summary>
/// Expands gray samples with an extra channel into RGB triplets.
/// </summary>
internal sealed class GrayToRgbConverter : PixelConverter4
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GrayToRgbConverter"/> class.
    /// </summary>
    public GrayToRgbConverter()
	{
	}


    /// <summary>
    /// Applies the photometric operation
    /// </summary>
    /// <param name="srcArray">The source array.</param>
    /// <param name="offsetPos">The offset position.</param>
    /// <param name="leftBorder">The source left border index.</param>
    /// <param name="count">The count of pixels per row.</param>
    /// <param name="rows">The row count.</param>
    /// <param name="destArray">The dst array.</param>
    /// <param name="destOffsetPos">The destination offset position.</param>
    /// <param name="destStride">The destination row stride.</param>
    protected override void ExpandToRgb(byte[] srcArray, int offsetPos, int leftBorder, int count, int rows, byte[] destArray, int destOffsetPos, int destStride)
    {
        for ( int  row = 0;  row < rows;  row++  )
        {
            int  rowStart = offsetPos + this.u * row;
            int  destIndex = row * destStride + destOffsetPos;
            int  srcIndex = rowStart;
            for ( int  i = 0;  i < count;  i++  )
            {
                byte  gray = srcArray[ srcIndex++ ] ;
                srcIndex++ ;
                destArray[ destIndex++ ] = gray;
                destArray[ destIndex++ ] = gray;
                destArray[ destIndex++ ] = gray;
            }
        }
    }
}
