/*
 * Converts runs of 4-byte source pixels into packed 32-bit ints in the int array passed as
 * lockBits, advancing the shared counter. Only whether byteBitmap is null picks the path: non-null
 * copies the bytes as-is, null treats them as CMYK and produces opaque RGB.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;

internal class ArgbRowReader : PackedBitReader
{
    protected readonly int bytesPerComponent;
    private MemoryStream byteBitmap;
    
    public ArgbRowReader(MemoryStream withAlpha, int stride, int rawDataWidth, int bytesPerComponent, Rectangle rectangle) : base(stride, rawDataWidth, bytesPerComponent, rectangle)
    {
        // The pixel step comes from stride divided by 8, not from the bytesPerComponent argument;
        // a stride of 32 gives a step of 4 bytes.
        this.bytesPerComponent = stride / 8;
        this.byteBitmap = withAlpha;
    }                

    protected override void EmitRun(object lockBits, ref int counter, IList<byte> buffer, int bufferStart, int bytesPerPixel, int count)
    {
        int[] lb = (int[])lockBits;
        if (byteBitmap != null)
        {
            for (int i = 0; i < count; i++)
            {               
                // The first byte lands in the top 8 bits, so bytes FF 10 20 30 pack to 0xFF102030.
                int a = buffer[bufferStart] << 24;
                int b = buffer[bufferStart + 1] << 16;
                int c = buffer[bufferStart + 2] << 8;
                int d = buffer[bufferStart + 3];
                int pixel = a | b | c | d;
                lb[counter++] = pixel;
                bufferStart += this.bytesPerComponent;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                //  CMYK color model                
                int c0 = buffer[bufferStart];  // Cyan
                int c1 = buffer[bufferStart + 1];  // Magenta
                int c2 = buffer[bufferStart + 2];  // Yellow
                int c3 = buffer[bufferStart + 3];  // Black
                // CMYK -> RGB conversion
                int r = (((255 - c0) * (255 - c3)) / 255);  // Red
                int g = (((255 - c1) * (255 - c3)) / 255);  // Green
                int b = (((255 - c2) * (255 - c3)) / 255);  // Blue
                int pixel = unchecked((int)0xff000000) | (r << 16) | (g << 8) | b;
                lb[counter++] = pixel;
                bufferStart += this.bytesPerComponent;
            }
        }
    }    
}
