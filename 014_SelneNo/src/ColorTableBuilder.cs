/// <summary>
/// Builds a 256-entry table mapping each byte value to the colors of the PixelsPerByte palette
/// indices packed in it, most significant bits first, each written as blue, green, red, alpha
/// bytes.
/// </summary>
internal sealed class ColorTableBuilder : PaletteBuilderBase
{
    protected override byte[][] BuildTables(int[] palette)
    {
        byte[][] lut=new byte[256][];
        for(int i=0,byteIndex;i<256;++i)
        {
            lut[i]=new byte[BytesPerColor*PixelsPerByte];
            byteIndex=0;
            for(int j=0;j<PixelsPerByte;j++)
            {
                // Minus binds tighter than >>; with BitsPerPixel 2, j=0 shifts by 6, so byte 0xC0
                // yields index 3 when IndexMask is 3.
                int lutIndex=(i>>8-(j+1)*BitsPerPixel)&IndexMask;
                int lutColor=palette[lutIndex];
                byte alpha=(byte)(lutColor>>24);
                byte red =(byte)(lutColor>>16);
                byte green=(byte)(lutColor>>8);
                byte blue=(byte)lutColor;
                lut[i][byteIndex++]=blue;
                lut[i][byteIndex++]=green;
                lut[i][byteIndex++]=red;
                lut[i][byteIndex++]=alpha;
            }
        }
        return lut;
    }
}
