using System.IO;

/// <summary> Rejects file types that cannot be handled.</summary>
internal sealed class UnsupportedFormatConverter : IStreamTransform
{

    /// <summary>
    /// Never returns a stream. It always throws, with the `ArtistField` text used as a format
    /// string and the layout's payload filling its placeholder.
    /// </summary>
    public Stream Transform(Stream stream, ShardLayout layout)
    {
        string format = Singleton<FieldNames>.Instance().ArtistField;
        throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format(format,
                (object)layout.GetPayload()));
    }
}
