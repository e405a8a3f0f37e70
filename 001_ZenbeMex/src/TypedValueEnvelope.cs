/*
 * Holds either one ContentInfo (type code 1) or a non-empty list of them (type code 2). The
 * constructor and both accessors check this pairing through IsValid. WriteTo emits the type code
 * first, followed by either one encoded item or a total length and then each entry in list order.
 * Read reverses this. It first requires the packet body's encryptor to pass three checks, then
 * reads the type code and makes sure ainr is large enough for that code. For a list, it splits one
 * payload into length-prefixed entries, capped by the encryptor's dmmu count. Finally it builds
 * the result through the constructor, so the same validation applies to data that comes from a
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents one or an array of items.
/// </summary>
internal sealed class TypedValueEnvelope
{
    /// <summary>
    /// Type of stored items.
    /// 1 - a single item.
    /// 2 - a list of items.
    /// </summary>
    private readonly short _typeCode;

    private readonly object _value;

    public TypedValueEnvelope(short tagType, object tagValue)
    {
        // IsValid itself throws for codes other than 1 and 2. A valid code paired with the wrong
        // kind of value, or with an empty list, throws here.
        if (!IsValid(tagType, tagValue))
            throw new ArgumentException(StringTable2.Lookup(-2077819805), StringTable2.Lookup(-2077819719));

        _typeCode = tagType;
        _value = tagValue;
    }

    public short GetTypeCode()
    {
        return _typeCode;
    }

    public object GetValue()
    {
        return _value;
    }

    public ContentInfo AsSingle()
    {
        // The stored value is checked rather than _typeCode, so this throws whenever the envelope
        // holds a list.
        if (!IsValid(1, _value))
            throw new InvalidOperationException(StringTable2.Lookup(-2077819722));

        return (ContentInfo)_value;
    }

    public IList<ContentInfo> AsList()
    {
        if (!IsValid(2, _value))
            throw new InvalidOperationException(StringTable2.Lookup(-2077819698));

        return (IList<ContentInfo>)_value;
    }

    /// <summary>
    /// Writes the value to the stream.
    /// </summary>
    public void WriteTo(Stream stream)
    {
        // The type code is written first because Read reads it first to choose its branch.
        ArrayHelper.awyf(_typeCode, stream);
        switch (_typeCode)
        {
            case 1:
                // Single items and list entries are both encoded with bjqy and the same looked-up
                // string.
                ArrayHelper.awyh(((ContentInfo)_value).bjqy(StringTable2.Lookup(-2077904491)), stream);
                break;
            case 2:
                IList<ContentInfo> items = (IList<ContentInfo>)_value;
                List<byte[]> values = new List<byte[]>(items.Count);
                long total = 0;

                foreach (ContentInfo item in items)
                {
                    if (item == null)
                    {
                        // A null entry contributes awxy in place of encoded bytes. Read turns any
                        // entry whose length is below 1 back into null.
                        values.Add(ArrayHelper.awxy);
                    }
                    else
                    {
                        byte[] bytes = item.bjqy(StringTable2.Lookup(-2077904491));
                        values.Add(bytes);
                        total += bytes.Length;
                    }

                    // Every entry adds 3 to the total, null or not. For example, entries of 10 and
                    // 20 bytes give 10+3+20+3 = 36.
                    total += 3;
                }

                ArrayHelper.awyh(total);

                // Read loads the whole list payload with one awyh(stream, 1) call and then splits
                // it using the per-entry lengths.
                ArrayHelper.awyh((int)total, stream);
                foreach (byte[] value in values)
                    ArrayHelper.awyh(value, stream);
                break;
            default:
                // Cannot be reached for an instance built by the constructor, which accepts only
                // codes 1 and 2.
                throw new CodecException2((short)80);
        }
    }

    /// <summary>
    /// Reads a value from the stream.
    /// </summary>
    public static TypedValueEnvelope Read(IPacket packet, Stream stream)
    {
        BodyBlock body = packet.Body();
        ContentEncryptor encryptor = body.aind();
        // Rejects the stream unless an encryptor exists, dmmv is false and dmmt is 0. All three
        // failures use code 80, the same code WriteTo uses for an unknown type.
        if (encryptor == null || encryptor.dmmv() || encryptor.dmmt() != 0)
            throw new CodecException2((short)80);

        int maxCount = encryptor.dmmu();
        int expectedCount = body.ainr();
        short itemType = ArrayHelper.awyf(stream);

        object fieldValue;

        switch (itemType)
        {
            case 1:
                // CheckCount requires ainr to be at least the type code. For example, an ainr of 1
                // accepts a single item but rejects a list with code 50.
                CheckCount(1, expectedCount);
                fieldValue = CreateContent(ArrayHelper.awyh(stream, 1));
                break;
            case 2:
                CheckCount(2, expectedCount);

                MemoryStream localStream = new MemoryStream(ArrayHelper.awyh(stream, 1), false);
                List<ContentInfo> list = new List<ContentInfo>();

                while (localStream.Position < localStream.Length)
                {
                    // This check runs before each entry, so once the list holds maxCount entries,
                    // the next one throws code 47. With a maxCount of 0, any non-empty payload
                    // fails.
                    if (list.Count >= maxCount)
                        throw new CodecException2((short)47);

                    int dataLength = ArrayHelper.awyh(localStream);
                    // A zero or negative length marks a null entry and consumes no further bytes.
                    if (dataLength < 1)
                    {
                        list.Add(null);
                    }
                    else
                    {
                        byte[] data = ArrayHelper.awyj(dataLength, localStream);
                        list.Add(CreateContent(data));
                    }
                }

                fieldValue = list;
                break;
            default:
                throw new CodecException2((short)50);
        }

        // Goes back through the constructor, so a list read from a zero-length payload ends up
        // empty and throws ArgumentException there.
        return new TypedValueEnvelope(itemType, fieldValue);
    }

    private static bool IsValid(short tagType, object tagValue)
    {
        switch (tagType)
        {
            case 1:
                return tagValue is ContentInfo;
            case 2:
                return IsNonEmptyList(tagValue);
            default:
                // Unknown codes throw instead of returning false, so callers only ever get false
                // for a value that does not match code 1 or 2.
                throw new ArgumentException(StringTable2.Lookup(-2077819110), StringTable2.Lookup(-2077819086));
        }
    }

    private static bool IsNonEmptyList(object value)
    {
        IList<ContentInfo> list = value as IList<ContentInfo>;
        // A null value or a list with no entries counts as invalid.
        return list != null && list.Count > 0;
    }

    private static ContentInfo CreateContent(byte[] data)
    {
        // The content is built from awyq of the data, and then the same bytes are passed to awyf
        // together with the new content.
        ContentInfo content = ContentInfo.ahur(ArrayHelper.awyq(data));
        ArrayHelper.awyf((NodeBase2)content, data);
        return content;
    }

    private static void CheckCount(int required, int actual)
    {
        if (actual < required)
            throw new CodecException2((short)50);
    }
}
