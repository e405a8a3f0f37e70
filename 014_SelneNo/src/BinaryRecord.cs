/*
 * Base class for records read from a binary stream. Each record holds one 32-bit value, given
 * either directly or as a base plus a nonzero relative offset, and a subclass fills in the rest
 * through Read. The static helpers read three things: a caller-counted table of 4-character ASCII
 * keys with 16-bit values, a list of 16-bit numbers that starts with its own 16-bit count, and a
 * record's own contents through ReadRecord, which first checks that the record's value is nonzero.
 */
using System.Collections.Generic;

internal abstract class BinaryRecord
{
    /// <summary>
    /// Offset/value of the  data
    /// </summary>
    protected uint value;

    internal abstract void Read(BinaryStreamReader streamReader);

    protected BinaryRecord(long intValue)
    {
        this.value = (uint)intValue;
    }

    /// <summary>
    /// The stored value is base plus offset. For example, base 100 and offset 20 store 120. A zero
    /// offset is rejected before the addition.
    /// </summary>
    protected BinaryRecord(long baseOffset, long offset)
    {
        if (offset == 0)
        {
            throw new ArgumentError(StringDecoder.DecodeString(312505515));
        }
        this.value = (uint)(baseOffset + offset);
    }

    public uint GetValue() { return this.value; }

    /// <summary>
    /// The caller supplies the entry count. Each entry is 4 ASCII bytes followed by a uint16.
    /// Dictionary.Add throws if a key repeats.
    /// </summary>
    internal static Dictionary<string, long> ReadNameValueMap(int dictionaryTableCount, BinaryStreamReader streamReader)
    {
        var dictionary = new Dictionary<string, long>();

        for (var i = 0; i < dictionaryTableCount; i++)
        {
            var key = streamReader.ReadAscii(4);
            var value = streamReader.ReadUInt16();
            dictionary.Add(key, value);
        }

        return dictionary;
    }

    /// <summary>
    /// The uint16 count prefix caps the list at 65535 entries. A count of 0 returns an empty list.
    /// </summary>
    internal static List<ushort> ReadUShortList(BinaryStreamReader streamReader)
    {
        var numberOfRules = streamReader.ReadUInt16();
        var rules = new List<ushort>(numberOfRules);
        for (var i = 0; i < numberOfRules; i++)
        {
            rules.Add(streamReader.ReadUInt16());
        }

        return rules;
    }

    /// <summary>
    /// Records whose value is 0 are rejected before reading, the same rule the constructor applies
    /// to offsets. The same instance is returned so calls can be chained.
    /// </summary>
    internal static T ReadRecord<T>(T record, BinaryStreamReader streamReader) where T : BinaryRecord
    {
        if (record.GetValue() == 0)
        {
            throw new ArgumentError(StringDecoder.DecodeString(312505515));
        }

        var s = (BinaryRecord)record;
        s.Read(streamReader);
        return record;
    }

    internal static List<SetType> ReadSetList<SetType, RuleTableType>(BinaryStreamReader streamReader)
        where SetType : new()
        where RuleTableType : BinaryRecord
    {
        List<SetType> setList = new List<SetType>();
        return setList;
    }
}
