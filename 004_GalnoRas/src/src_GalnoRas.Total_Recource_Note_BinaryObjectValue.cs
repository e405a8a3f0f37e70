using GalnoRas.Metadata.Exceptions;

internal sealed class BinaryObjectValue : TypedPair<BinaryObjectKind, object>
{
    public BinaryObjectValue(BinaryObjectKind kind, AlignedSegment2 value) : base(kind, value)
    {
        Validate();
    }

    public BinaryObjectValue(BinaryObjectKind kind, object value, byte[] data) : base(kind, value, data)
    {
        Validate();
    }

    /// <summary>
    /// The value must be non-null; Embedded and Linked objects also need the tag to be a byte
    /// array, or construction throws GalnoRasMetadataException.
    /// </summary>
    private void Validate()
    {
        Guard.ThrowIfNull(GetValue(), "Object");
        if (GetKey() == BinaryObjectKind.Embedded || GetKey() == BinaryObjectKind.Linked)
        {
            if (!(GetTag() is byte[]))
            {
                throw new GalnoRasMetadataException("Incorrect arguments");
            }
        }
    }
}
