/// <summary>
/// Opens a Stream, or tries to fill a byte buffer and returns a bool.
/// </summary>
internal interface IResourceStream
{
    System.IO.Stream Open();

    bool TryRead(byte[] buffer);
}
