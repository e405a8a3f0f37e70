using System.IO;

internal sealed class HeaderSkipper : StreamLoaderBase
{
    public HeaderSkipper()
    {
    }

    /// <summary>
    /// Moves the stream forward by the value from GetSize() minus the 8 bytes already read, and always
    /// returns true.
    /// </summary>
    internal override bool SkipBytes(ref ReadContext context, Stream stream)
    {
        bool result = true;
        int skip = context.GetSize() - 8;
        stream.Position += skip;
        return result;
    }
}
