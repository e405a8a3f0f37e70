/*
 * Immutable descriptor that pairs a name, an encoding kind, a required primary algorithm
 * identifier and an optional secondary one. Its constructor is private, so instances can only be
 * created inside the class. The public static fields and the two lookup dictionaries expose them
 * by name and by algorithm identifier. ToString returns the name.
 */
using System;
using System.Collections.Generic;

internal sealed class TypeDescriptor2
{
    private readonly string mName;
    private readonly EncodingKind mEncoding;
    private readonly AlgorithmIdentifier2 mPrimaryKey;
    private readonly AlgorithmIdentifier2 mSecondaryKey;

    /// <summary>
    /// Name, encoding and primary key must be non-null, or ArgumentNullException is thrown. A null
    /// secondary key is allowed and makes HasSecondary return false.
    /// </summary>
    private TypeDescriptor2(string name, EncodingKind encoding, AlgorithmIdentifier2 primaryKey, AlgorithmIdentifier2 secondaryKey)
    {
        mName = name ?? throw new ArgumentNullException(StringTable.Get(1246144871));
        mEncoding = encoding ?? throw new ArgumentNullException(StringTable.Get(1246144860));
        mPrimaryKey = primaryKey ?? throw new ArgumentNullException(StringTable.Get(1246144841));
        mSecondaryKey = secondaryKey;
    }

    public static readonly TypeDescriptor2 Basic;
    public static readonly TypeDescriptor2 Compact;
    public static readonly TypeDescriptor2 Extended;
    public static readonly TypeDescriptor2 Legacy;
    public static readonly TypeDescriptor2 Strict;
    public static readonly TypeDescriptor2 Relaxed;
    public static readonly TypeDescriptor2 Binary;
    public static readonly TypeDescriptor2 Text;
    public static readonly TypeDescriptor2 Embedded;
    public static readonly TypeDescriptor2 Linked;
    public static readonly TypeDescriptor2 Packed;
    public static readonly TypeDescriptor2 Mapped;
    public static readonly TypeDescriptor2 Indexed;
    public static readonly TypeDescriptor2 Sparse;
    public static readonly TypeDescriptor2 Dense;
    public static readonly TypeDescriptor2 Signed;
    public static readonly TypeDescriptor2 Unsigned;
    public static readonly TypeDescriptor2 Compressed;
    public static readonly TypeDescriptor2 Encrypted;
    public static readonly TypeDescriptor2 Tagged;
    public static readonly TypeDescriptor2 Nested;
    public static readonly TypeDescriptor2 Flat;
    public static readonly TypeDescriptor2 Ordered;
    public static readonly TypeDescriptor2 Reversed;

    /// <summary>
    /// Lookup tables from a descriptor's name, and from an algorithm identifier, to the descriptor.
    /// </summary>
    internal static readonly IDictionary<string, TypeDescriptor2> ByName;
    internal static readonly IDictionary<AlgorithmIdentifier2, TypeDescriptor2> ByKey;

    public bool HasSecondary()
    {
        return mSecondaryKey != null;
    }

    public string GetName()
    {
        return mName;
    }

    internal AlgorithmIdentifier2 GetPrimaryKey()
    {
        return mPrimaryKey;
    }

    internal AlgorithmIdentifier2 GetSecondaryKey()
    {
        return mSecondaryKey;
    }

    public EncodingKind GetEncoding()
    {
        return mEncoding;
    }

    public override string ToString()
    {
        return GetName();
    }
}
