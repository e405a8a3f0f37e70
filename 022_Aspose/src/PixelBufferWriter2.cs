/*
 * Stores a rectangle of 32-bit ARGB pixels into a bottom-up image of the loader's size. It writes
 * into the in-memory pixel buffer, or into the backing stream at four bytes per pixel when there
 * is no buffer. Rows are flipped, so rectangle row 0 at the top of the image lands in the last
 * stored row. The pixels array is read in the rectangle's row-major order, one entry per pixel.
 */
using Aspose.PSD;

internal sealed class PixelBufferWriter2 : Argb32PixelLoader
{
	public PixelBufferWriter2(int width, int height)
	    : base(new Size(width, height))
	{
	}

	public override void Process(Rectangle pixelsRectangle, int[] pixels, global::Aspose.PSD.Point start, global::Aspose.PSD.Point end)
	{
	    int pixelIndex;
	    int row;
	    int column;
	    int streamRow;
	    int streamColumn;
	    int imageHeight;
	    int imageWidth;
	    int rectangleWidth;
	    int rectangleHeight;
	    int top;
	    int left;
	    global::System.Collections.Generic.IList<int> buffer;
	    int bufferX;
	    int bufferRowOffset;
	    int streamX;
	    int streamRowOffset;
	    int streamOffset;
	    Size imageSize = this.GetSize();
	    imageHeight = imageSize.Height;
	    imageWidth = this.GetSize().Width;
	    rectangleWidth = pixelsRectangle.Width;
	    rectangleHeight = pixelsRectangle.Height;
	    pixelIndex = 0;
	    top = pixelsRectangle.Top;
	    left = pixelsRectangle.Left;
	    buffer = this.GetPixelBuffer();
	    // The buffer is written whenever GetPixelBuffer returns a list, and the stream is used
	    // only when it returns null.
	    if (!object.ReferenceEquals(buffer, null))
	    {
	        for (row = 0; row < rectangleHeight; row = row + 1)
	        {
	            for (column = 0; column < rectangleWidth; column = column + 1)
	            {
	                bufferX = column + left;
	                // Example: imageHeight 10, imageWidth 8, top 2 and row 0 give (10 - 2 - 1) * 8
	                // = 56, the start of image row 7.
	                bufferRowOffset = (imageHeight - (row + top) - 1) * imageWidth;
	                buffer[bufferX + bufferRowOffset] = pixels[pixelIndex++];
	            }
	        }
	    }
	    else
	    {
	        for (streamRow = 0; streamRow < rectangleHeight; streamRow = streamRow + 1)
	        {
	            for (streamColumn = 0; streamColumn < rectangleWidth; streamColumn = streamColumn + 1)
	            {
	                streamX = streamColumn + left;
	                streamRowOffset = (imageHeight - (streamRow + top) - 1) * imageWidth;
	                // The byte offset is the pixel index times 4, e.g. pixel 57 starts at byte
	                // 228.
	                streamOffset = (streamX + streamRowOffset) * 4;
	                // The stream is sought before every pixel, so each 4-byte write lands at its
	                // own flipped position, and BitConverter writes the bytes in the machine's
	                // byte order.
	                this.GetBackingStream().Seek(streamOffset, SeekOrigin.Begin);
	                this.GetBackingStream().Write(global::System.BitConverter.GetBytes(pixels[pixelIndex++]), 0, 4);
	            }
	        }
	    }
	}
}
