using System.IO;

namespace GalnoRas.Watermark.Options
{
    /// <summary>
    /// Creates the stream a page preview image is written to.
    /// </summary>
    public delegate Stream CreatePageStream(int pageNumber);

    /// <summary>
    /// Takes back a page preview stream once the image is written.
    /// </summary>
    public delegate void ReleasePageStream(int pageNumber, Stream pageStream);
}
