/*
 * Abstract base for metadata readers that read a stream in big-endian byte order; it records which
 * metadata type it handles, forwards the input and encoding to ByteOrderedReader, and leaves Clear
 * to subclasses.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using GalnoRas.Metadata.Common;

internal abstract class BigEndianMetadataReader : ByteOrderedReader
{
    public abstract void Clear();

    protected BigEndianMetadataReader(MetadataType metadataType, Stream input, Encoding encoding)
        : base(input, encoding, ByteOrder.BigEndian)
    {
        Guard.ThrowIfNull(input, nameof(input));

        this.metadataType = metadataType;
    }

    [SpecialName]
    public MetadataType GetMetadataType()
    {
        return this.metadataType;
    }

    private readonly MetadataType metadataType;
}
