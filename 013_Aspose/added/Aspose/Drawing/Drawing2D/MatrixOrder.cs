namespace Aspose.Drawing.Drawing2D
{
    /// <summary>
    /// Whether a transform is applied before (prepend) or after (append) the current one.
    /// </summary>
    public enum MatrixOrder
    {
        Prepend = 0,
        Append = 1,
    }
}
