namespace SelneNo
{
    /// <summary>
    /// Whether a new transformation is applied before (Prepend) or after (Append) the existing one.
    /// </summary>
    public enum MatrixOrder
    {
        Prepend = 0,
        Append = 1
    }
}
