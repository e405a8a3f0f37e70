using System;
using System.Text;
using SelneNo;

/// <summary>
/// Defines <see cref="PaletteColorConverter" />
/// </summary>
[Label]
internal sealed class PaletteColorConverter : IPixelTransform
{
    /// <summary>
    /// Defines the palette
    /// </summary>
    private readonly IColorPalette palette;
    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteColorConverter"/> class.
    /// </summary>
    /// <param name="palette">The palette<see cref="IColorPalette"/></param>
    internal PaletteColorConverter(IColorPalette palette)
    {
        if (palette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522715236));
        }

        this.palette = palette;
    }
    /// <summary>
    /// The TransformPixels
    /// </summary>
    /// <param name="y">The y<see cref="int"/></param>
    /// <param name="dest">The dest<see cref="int[]"/></param>
    /// <param name="destOff">The destOff<see cref="int"/></param>
    /// <param name="w">The w<see cref="int"/></param>
    /// <param name="srcBuf">The srcBuf<see cref="byte[]"/></param>
    /// <param name="srcOff">The srcOff<see cref="int"/></param>
    /// <param name="lineInc">The lineInc<see cref="int"/></param>
    public void TransformPixels(int y, int[] dest, int destOff, int w, byte[] srcBuf, int srcOff, int lineInc)
    {
        for (int i = 0; i < w; i++)
        {
            byte index = srcBuf[srcOff++];
            dest[destOff++] = palette.GetArgb32Color(index);
        }
    }
}
