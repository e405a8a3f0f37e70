internal sealed class LayoutInfo
{
    private byte[] data = new byte[1];

    public LayoutInfo()
    {
    }

    /// <summary>
    /// Copies the data of the source.
    /// </summary>
    /// <param name="source">The source.</param>
    public void CopyFrom(LayoutInfo source)
    {
        // Allocates a fresh array so the two instances never share storage; a null source throws.
        this.data = new byte[source.data.Length];
        System.Buffer.BlockCopy(source.data, 0, this.data, 0, this.data.Length);
    }
}
