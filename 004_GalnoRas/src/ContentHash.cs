using System;

/// <summary>
/// Represents composite content key that used to provide efficient way of cache store in existing architecture.
/// </summary>
internal sealed class ContentHash
{
    /// <summary>
    /// GetHashCode looks only at the 32-bit hash. Equals, AreEqual and the operators also compare
    /// the full key bytes.
    /// </summary>
    private readonly byte[] _key;
    private readonly int _hashCode;
    private readonly Guid _guid;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentHash" /> class.
    /// </summary>
    /// <param name="key">The key.</param>
    public ContentHash(byte[] key)
    {
        var hashContext = GeneratorFactory.CreateContext(DataSource.Sha512_256);
        // A null key takes Empty's key, so null and an empty array give equal instances.
        _key = key != null ? DataTransforms.ComputeHashAll(hashContext, key) : Empty._key;
        _hashCode = ComputeHash256(_key);
        // GuidFromBytes samples every fourth byte, so the key may be at most 64 bytes or the
        // 16-byte buffer overflows. For a 32-byte key, bytes 0, 4, …, 28 fill the first eight Guid
        // bytes and the rest stay zero.
        _guid = GuidFromBytes(_key);
    }

    /// <summary>
    /// A read-only static instance of the ContentHash class.
    /// </summary>
    public static readonly ContentHash Empty = new ContentHash(new byte[0]);

    /// <summary>
    /// Returns the key as GUID bytes.
    /// </summary>
    /// <returns></returns>
    public byte[] ToGuidBytes()
    {
        return _guid.ToByteArray();
    }

    /// <summary>
    /// Gets the hash code for this instance.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        return _hashCode;
    }
    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is ContentHash))
        {
            return false;
        }

        // The hash codes are compared first, then the full key bytes.
        return AreEqual(this, (ContentHash)obj);
    }
    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(ContentHash lhs, ContentHash rhs)
    {
        return AreEqual(lhs, rhs);
    }
    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(ContentHash lhs, ContentHash rhs)
    {
        return !AreEqual(lhs, rhs);
    }

    private static Guid GuidFromBytes(byte[] b)
    {
        var guidbytes = new byte[16];

        var j = 0;
        for (var i = 0; i < b.Length; i += 4)
        {
            guidbytes[j] = b[i];
            ++j;
        }

        return new Guid(guidbytes);
    }

    /// <summary>
    /// Computes the cryptographic equality.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool AreEqual(ContentHash lhs, ContentHash rhs)
    {
        // Two nulls are equal; one null gives false. The cheap hash check runs before the
        // byte-by-byte comparison.
        if (ReferenceEquals(lhs, rhs))
        {
            return true;
        }

        if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null) || lhs._hashCode != rhs._hashCode)
        {
            return false;
        }

        if (lhs._key.Length != rhs._key.Length)
        {
            return false;
        }

        for (var i = 0; i < lhs._key.Length; ++i)
        {
            if (lhs._key[i] != rhs._key[i])
            {
                return false;
            }
        }

        return true;
    }

    private static int ComputeHash256(byte[] data)
    {
        if (data == null)
        {
            return 0;
        }

        var hash = 1;

        foreach (var b in data)
        {
            // Overflow wraps silently in the default unchecked context. Example: key bytes {1, 2}
            // give 31*1+1 = 32, then 31*32+2 = 994.
            hash = (31 * hash) + b;
        }

        return hash;
    }
}
