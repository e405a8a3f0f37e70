/// <summary>
/// Both methods only call NotSupportedHelper.Throw; ReadBlob returns null if that call returns.
/// </summary>
internal sealed class BlobStreamCodec
{
    public BlobStreamCodec()
    {
    }
    public void WriteBlob(System.IO.Stream stream, Blob blob)
    {
        NotSupportedHelper.Throw();
    }

    public Blob ReadBlob(System.IO.Stream stream)
    {
        NotSupportedHelper.Throw();
        return null;
    }
}
