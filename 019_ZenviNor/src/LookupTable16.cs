/*
 * Parses a fixed-count table of big-endian unsigned/signed 16-bit pairs and answers lookups by
 * index.
 */
using System;

internal sealed class LookupTable16 : EntryWriter4
{
    public int ValueCount;
    private ushort[] unsignedValues;
    private short[] signedValues;

    public LookupTable16(int count, byte[] data) : base(FourCharCodes.KnownFourCc05, data)
    {
        // Rejecting a count of zero or less keeps ValueCount - 1 a valid index for the clamped
        // lookups.
        if (count <= 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923719810));
        }

        BigEndianReader2 reader = new BigEndianReader2(data);
        ValueCount = count;
        unsignedValues = new ushort[count];
        signedValues = new short[count];
        // Entries are interleaved, 4 bytes each: an unsigned value, then a signed value.
        for (int i = 0; i < count; i++)
        {
            unsignedValues[i] = reader.ReadUInt16();
            signedValues[i] = reader.ReadInt16();
        }
    }

    public ushort GetUnsignedValue(int index)
    {
        // An index past the end returns the last entry: with a count of 3, index 7 gives entry 2.
        // A negative index still throws.
        if (index >= ValueCount)
        {
            return unsignedValues[ValueCount - 1];
        }

        return unsignedValues[index];
    }

    public short GetSignedValue(int index)
    {
        if (index >= ValueCount)
        {
            return signedValues[ValueCount - 1];
        }

        return signedValues[index];
    }
}
