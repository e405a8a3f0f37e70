/*
 * Base for headers made of a 4-byte signature, a 4-byte version and flags. Subclasses supply the
 * values and the parsing, and this class classifies, sizes and writes the header. Classification
 * looks up the GetVersion value in two key tables once and caches the result. GetRecordSize
 * depends on that cached kind. WriteHeader writes 12 bytes, or 16 when the flags go out as 8
 * bytes.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal abstract class ImageHeaderBase
{
    /// <summary>
    /// Stays Undefined until the first kind check; afterwards it changes only through another
    /// ClassifyKind call.
    /// </summary>
    private TypeByteOrder m_typeByteOrder;

    private enum TypeByteOrder
    {
        Undefined,
        Other,
        Direct,
        Composite
    }

    public abstract int GetSignature();

    public abstract int GetVersion();

    public abstract int GetFlags();

    public abstract int GetReserved();

    public abstract void ReadFields(StreamContainer container, int length);

    protected ImageHeaderBase()
    {
    }

    /// <summary>
    /// Used as a set: only the keys matter, and every value is 0.
    /// </summary>
    private static readonly Dictionary<int, byte> directKeys = new Dictionary<int, byte>
    {
        {1280144235, (byte) 0},
        {1282552118, (byte) 0},
        {1282552626, (byte) 0},
        {1281456498, (byte) 0},
        {1299460406, (byte) 0},
        {1299460914, (byte) 0},
        {1299477102, (byte) 0},
        {1097625704, (byte) 0},
        {1179480939, (byte) 0},
        {1819175730, (byte) 0},
        {1178954084, (byte) 0},
        {1180199268, (byte) 0},
        {1350062916, (byte) 0},
        {1667853926, (byte) 0}
    };

    /// <summary>
    /// Checked only when the value is not in directKeys.
    /// </summary>
    private static readonly Dictionary<int, byte> compositeKeys = new Dictionary<int, byte>
    {
        {1819175749, (byte) 0}
    };

    #region Methods

    internal bool IsDirectKind()
    {
        // Classifies from the GetVersion value on first use, and later calls reuse the cached
        // kind.
        if (this.m_typeByteOrder == TypeByteOrder.Undefined)
            this.ClassifyKind(this.GetVersion());
        return this.m_typeByteOrder == TypeByteOrder.Direct;
    }

    internal bool IsCompositeKind()
    {
        if (this.m_typeByteOrder == TypeByteOrder.Undefined)
            this.ClassifyKind(this.GetVersion());
        // Direct kinds count as composite too, so this is true for keys in either table.
        return
            this.m_typeByteOrder == TypeByteOrder.Direct ||
            this.m_typeByteOrder == TypeByteOrder.Composite;
    }

    internal PsdHeader Owner { get; set; }

    public override string ToString()
    {
        // Signature and version are turned into big-endian bytes and decoded as text with a named
        // encoding, then shown next to their formatted numeric values.
        var value1 = BigEndianConverter.GetBytesBigEndianInt32(this.GetSignature());
        var value2 = BigEndianConverter.GetBytesBigEndianInt32(this.GetVersion());
        var str1 = EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetString(value1, 0, value1.Length);
        var str2 = EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetString(value2, 0, value2.Length);
        return string.Concat(new string[]
        {
            this.GetType().Name,
            StringTable.GetString(1522724132),
            str1,
            StringTable.GetString(1522724112),
            this.GetSignature().ToString(StringTable.GetString(1523047070)),
            StringTable.GetString(1522724101),
            str2,
            StringTable.GetString(1522724112),
            this.GetVersion().ToString(StringTable.GetString(1523047070)),
            StringTable.GetString(1522724104),
            this.GetFlags().ToString(StringTable.GetString(1523047070))
        });
    }

    internal static bool IsKnownSignature(int signature)
    {
        return directKeys.ContainsKey(signature);
    }

    internal int GetRecordSize(int version)
    {
        // A version argument of 2 on a header whose value is in either table gives 16; any other
        // version, or an Other header, gives 12.
        if (version == 2 && this.IsCompositeKind())
            return 16;
        return 12;
    }

    internal void ClassifyKind(int signature)
    {
        // Direct takes precedence, and a value in neither table becomes Other, for which both kind
        // checks return false.
        this.m_typeByteOrder = IsKnownSignature(signature)
            ? TypeByteOrder.Direct
            : (compositeKeys.ContainsKey(signature)
                ? TypeByteOrder.Composite
                : TypeByteOrder.Other);
    }

    internal void WriteHeader(StreamContainer container, int signature)
    {
        // Only one signature constant selects 8-byte flags; every other signature writes 4-byte
        // flags.
        this.WriteHeaderWithFlag(container, signature, signature == 943863348);
    }

    internal void WriteHeaderWithFlag(StreamContainer container, int signature, bool useLongFlags)
    {
        if (container == null)
            throw new ArgumentNullException(StringTable.GetString(1522724325));
        byte[] bytes1 = BigEndianConverter.GetBytesBigEndianInt32(signature);
        byte[] bytes2 = BigEndianConverter.GetBytesBigEndianInt32(this.GetVersion());

        // With 8-byte flags the header is 4 + 4 + 8 = 16 bytes instead of 12.
        byte[] bytes3 = useLongFlags
            ? BigEndianConverter.GetBytesBigEndianInt64(this.GetFlags())
            : BigEndianConverter.GetBytesBigEndianInt32(this.GetFlags());
        container.Write(bytes1);
        container.Write(bytes2);
        container.Write(bytes3);
    }

    protected void WriteSignature(StreamContainer container)
    {
        this.WriteHeader(container, this.GetSignature());
    }
    #endregion
}
