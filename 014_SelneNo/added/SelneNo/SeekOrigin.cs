namespace SelneNo
{
    /// <summary>
    /// The point a seek counts from; the values are those of System.IO.SeekOrigin.
    /// </summary>
    public enum SeekOrigin
    {
        Begin = 0,
        Current = 1,
        End = 2
    }
}
