/*
 * Wraps another pixel loader and replaces chosen pixels in each row before passing the row on.
 */
using ZenviNor;

/// <internal/>
internal sealed class TransparentColorReplacer : IPartialArgb32PixelLoader
{
    private readonly int replacingColor;
    private readonly IPartialArgb32PixelLoader loader;

    private readonly int colorToReplace;

    /// <internal/>
    public TransparentColorReplacer(int colorToReplace, int replacingColor, IPartialArgb32PixelLoader loader)
    {
        this.colorToReplace = colorToReplace;
        this.replacingColor = replacingColor;
        this.loader = loader;
    }

    /// <internal/>
    public void Process(Rectangle rowRectangle, int[] rowData, Point topLeft, Point bottomRight)
    {
        for (int i = 0; i < rowData.Length; i++)
        {
            // A value of 0 is replaced as well as colorToReplace, even when 0 is not the colour
            // asked for.
            if (rowData[i] == colorToReplace || rowData[i] == 0)
            {
                // The caller's array is changed in place rather than copied.
                rowData[i] = replacingColor;
            }
        }
        loader.Process(rowRectangle, rowData, topLeft, bottomRight);
    }
}
