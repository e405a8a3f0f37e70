/// <summary>
/// Base for types whose content is an Asn1Object supplied by GetDataHandle; saving to a stream,
/// producing bytes, hashing and equality all go through that object. ToByteArray without arguments
/// passes a fixed encoding string with zero offset and length. Two instances are equal when they
/// are the same instance, or when the other is an IDataProvider whose handle is the same object or
/// has equal content.
/// </summary>
internal abstract class DocumentHandleBase : IDataProvider {
    public abstract Asn1Object GetDataHandle();
    protected DocumentHandleBase() {
    }
    public virtual void SaveTo(System.IO.Stream stream) {
        GetDataHandle().Encode(stream);
    }
    public virtual void SaveTo(System.IO.Stream stream, string encoding) {
        GetDataHandle().Encode(stream, encoding);
    }
    public byte[] ToByteArray() {
        return ToBytes(StringTable.GetString(1246006036), 0, 0);
    }
    public byte[] ToByteArray(string encoding) {
        return ToBytes(encoding, 0, 0);
    }
    internal virtual byte[] ToBytes(string encoding, int offset, int length) {
        return GetDataHandle().GetEncoded(encoding, offset, length);
    }
    /// <summary>
    /// Returns null when encoding throws an IOException, while any other exception still
    /// propagates.
    /// </summary>
    public byte[] TryToByteArray() {
        try {
            return ToByteArray(StringTable.GetString(1246006018));
        } catch (System.IO.IOException) {
            return null;
        }
    }
    public sealed override int GetHashCode() {
        return GetDataHandle().CalculateHashCode();
    }
    public sealed override bool Equals(object other) {
        if (ReferenceEquals(other, this)) {
            return true;
        }
        IDataProvider provider = other as IDataProvider;
        if (provider == null) {
            return false;
        }
        Asn1Object own = GetDataHandle();
        Asn1Object theirs = provider.GetDataHandle();
        return ReferenceEquals(own, theirs) || theirs != null && own.ContentEquals(theirs);
    }
}
