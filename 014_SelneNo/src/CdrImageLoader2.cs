using SelneNo;
using System.IO;
using SelneNo.FileFormats.Cdr;

/// <summary>
/// Initialisation of CDR image
/// </summary>
internal sealed class CdrImageLoader2 : IImageLoader
{
    /// <summary>
    /// Creating a CDR image on source
    /// </summary>
    public Image Load(StreamContainer stream, LoadOptions options)
    {
        // The underlying stream is passed on, not the container, together with the options
        // unchanged.
        return new CdrImage(stream.Stream, options);
    }
}
