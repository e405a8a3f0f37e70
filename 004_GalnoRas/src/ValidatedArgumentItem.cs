/// <summary>
/// TIFF entry pair that checks its arguments when constructed: a Byte entry type requires GetTag()
/// to be a byte[], and any other combination is accepted unchecked.
/// </summary>
internal sealed class ValidatedArgumentItem : TypedPair<TiffEntryType, TiffTag2> {
    public ValidatedArgumentItem(TiffEntryType entryType, TiffTag2 tag) : base(entryType, tag) {
        Validate();
    }

    public ValidatedArgumentItem(TiffEntryType entryType, TiffTag2 tag, object value) : base(entryType, tag, value) {
        Validate();
    }

    void Validate() {
        // Both constructors run this check, so a Byte entry with a non-byte[] tag throws
        // GalnoRasMetadataException and is never created.
        if (GetKey() == TiffEntryType.Byte && !(GetTag() is byte[])) {
            throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Incorrect arguments");
        }
    }
}
