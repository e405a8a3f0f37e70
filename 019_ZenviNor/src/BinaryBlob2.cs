/// <summary>
/// Adds a byte array to a FileCacheKey and compares instances by content. Equals needs the same
/// runtime type, a passing base IsSameAs and arrays that TextLayout2.ArraysEqual reports equal. The
/// hash mixes the base hash, times 397, with the array's content hash.
/// </summary>
internal sealed class BinaryBlob2 : FileCacheKey {
    private byte[] data;

    internal byte[] Data() {
        return data;
    }

    /// <summary>
    /// Stores the reference itself, so later writes into that array change both equality and hash.
    /// </summary>
    internal void SetData(byte[] value) {
        data = value;
    }

    protected bool IsContentEqual(BinaryBlob2 other) {
        return base.IsSameAs(other)
            && TextLayout2.ArraysEqual(
                data,
                other.data);
    }

    public override bool Equals(object obj) {
        if (obj == null)
            return false;
        if ((object)this == obj)
            return true;
        if (obj.GetType() != GetType())
            return false;
        return IsContentEqual((BinaryBlob2)obj);
    }

    /// <summary>
    /// The hash uses the byte content, so equal contents in different arrays give equal
    /// hashes.
    /// </summary>
    public override int GetHashCode() {
        return (base.GetHashCode() * 397)
            ^ ArrayHelper.GetArrayHashCode(data);
    }
}
