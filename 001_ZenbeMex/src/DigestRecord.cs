/*
 * Adds a byte-array digest to a record and includes it in equality. Two records are equal when
 * their digests match byte for byte and the base, header and body comparisons also agree;
 * GetHashCode combines the same parts with XOR.
 */
using System;
using System.Diagnostics;

internal sealed class DigestRecord : RecordBase3, IEquatable<DigestRecord>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] theHash;

    public DigestRecord()
    {
    }

    public byte[] GetDigest()
    {
        return ByteUtil.Copy(theHash);
    }

    public void SetDigest(byte[] value)
    {
        theHash = ByteUtil.Copy(value);
    }

    public bool Equals(DigestRecord other)
    {
        return other != null && (ReferenceEquals(other, this) || ByteUtil.AreEqual(theHash, other.theHash) && BaseEquals(other) && HeaderEquals(other) && BodyEquals(other));
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as DigestRecord);
    }

    public override int GetHashCode()
    {
        return ByteUtil.ComputeHash(theHash) ^ BaseHashCode() ^ ThreadSafeInit.GetHashOrZero(GetHeader()) ^ ThreadSafeInit.GetHashOrZero(GetBody());
    }
}
