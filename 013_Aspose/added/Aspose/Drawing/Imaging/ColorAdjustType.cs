namespace Aspose.Drawing.Imaging
{
    /// <summary>
    /// The kind of drawing that colour adjustments apply to.
    /// </summary>
    public enum ColorAdjustType
    {
        Default,
        Bitmap,
    }
}
