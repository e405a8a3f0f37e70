/*
 * Decodes ASN.1 tag-length-value bytes held in memory into a tree of HierarchyNode2 objects.
 * ReadAll treats the whole buffer as one container and passes it to ReadObjectSequence. That
 * method reads each tag and length, then dispatches on the tag: primitive values go to a small
 * reader, and sequences, sets and other constructed tags recurse back into ReadObjectSequence with
 * the new node as parent. The MemoryStream position is the shared state: every reader advances it,
 * and ReadObjectSequence also uses it as the offset into source when copying each element's raw
 * content bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using GalnoRas.Metadata.Exceptions;

internal sealed class AsnReader
{
    /// <summary>
    /// Holds the same bytes the stream reads, so raw content can be block-copied by offset without
    /// moving the stream.
    /// </summary>
    readonly byte[] source;
    readonly Stream stream;

    public AsnReader(byte[] source)
    {
        this.source = source;
        this.stream = new MemoryStream(source);
    }

    public HierarchyNode2[] ReadAll()
    {
        // The top level is read as the content of one container that spans the whole buffer, with
        // no parent node.
        return ReadObjectSequence((ulong)this.stream.Length, null);
    }

    /// <summary>
    /// utcTime true means a four-digit year, which is how GeneralizedTime is read below; false
    /// means a two-digit year, used for UTCTime. The text must hold year, month, day, hour, minute
    /// and second, then at least one more character, or Substring and the indexer throw; a field
    /// that fails to parse becomes 0.
    /// </summary>
    private static DateTime ParseDateTime(string value, bool utcTime)
    {
        var yearLength = utcTime ? 4 : 2;
        int.TryParse(value.Substring(0, yearLength), out var year);
        int.TryParse(value.Substring(yearLength, 2), out var month);
        int.TryParse(value.Substring(yearLength + 2, 2), out var day);
        int.TryParse(value.Substring(yearLength + 4, 2), out var hour);

        var minute = 0;
        var second = 0;
        var hours = 0;
        var minutes = 0;

        int.TryParse(value.Substring(yearLength + 6, 2), out minute);
        int.TryParse(value.Substring(yearLength + 8, 2), out second);

        // An offset is read only when there are no fractional seconds; with a '.', the time is
        // taken as UTC and the fraction is dropped.
        if (!value.Contains("."))
        {
            if (value[yearLength + 10] != 'Z')
            {
                // For an offset such as "+0130", the three-character slice keeps its sign, so
                // hours is +1, while minutes is parsed unsigned and negated by hand when the sign
                // is '-'.
                int.TryParse(value.Substring(yearLength + 10, 3), out hours);
                int.TryParse(value.Substring(yearLength + 13, 2), out minutes);
                if (value[yearLength + 10] == '-')
                {
                    minutes = -minutes;
                }
            }
        }

        if (!utcTime)
        {
            // Two-digit years pivot at 50: "49" becomes 2049 and "50" becomes 1950.
            year += year >= 50 ? 1900 : 2000;
        }

        var date = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
        // Subtracting the offset turns local time into UTC. Example: "990102030405+0130" gives
        // 1999-01-02 03:04:05, and minus 1h30 that is 01:34:05 UTC.
        if (hours != 0 || minutes != 0)
        {
            date = date.AddHours(-hours);
            date = date.AddMinutes(-minutes);
        }

        return date;
    }

    /// <summary>
    /// Reads elements until length bytes of this container are used and returns them with parent
    /// set. pos counts the bytes consumed so far, headers included. The loop needs at least two
    /// bytes left because a tag and a short-form length take one byte each.
    /// </summary>
    private HierarchyNode2[] ReadObjectSequence(ulong length, HierarchyNode2 parent)
    {
        var ctx = this.stream.Position;
        ulong pos = 0;
        var sequence = new List<HierarchyNode2>();
        while(this.stream.Position < this.stream.Length && pos + 2 <= length)
        {
            var start = this.stream.Position;
            var tag = this.ReadObjectTag();
            var lengthOfLength = this.ReadLength();
            // Checked before the copy, so a declared length past the end of the buffer fails with
            // InvalidFormatException instead of reading out of range.
            if (lengthOfLength > (ulong)(this.stream.Length - this.stream.Position))
            {
                throw new InvalidFormatException("Object length exceeds the available data");
            }
            pos += (ulong)(this.stream.Position - start) + lengthOfLength;

            var tagBuffer = new byte[lengthOfLength];
            // The stream position equals the offset into source because the stream wraps that same
            // array; the copy leaves the position alone, so the chosen reader still sees the
            // content.
            Buffer.BlockCopy(this.source, (int)this.stream.Position, tagBuffer, 0, tagBuffer.Length);

            HierarchyNode2 result = null;
            // Primitive tags consume their content through a reader; constructed tags recurse over
            // exactly lengthOfLength bytes with the new node as parent.
            switch ((Asn1Tag)tag)
            {
                case Asn1Tag.Boolean:
                    result = this.ReadBooleanObject(lengthOfLength);
                    break;
                case Asn1Tag.Integer:
                    result = this.ReadIntegerObject(lengthOfLength);
                    break;
                case Asn1Tag.ObjectIdentifier:
                    var identifier = new ValueMatcher();
                    identifier.bfez(this.ReadObjectIdentifier(lengthOfLength));
                    result = identifier;
                    break;
                case Asn1Tag.Null:
                    result = new NullLiteral();
                    break;
                case Asn1Tag.OctetString:
                    result = this.ReadOctetString(lengthOfLength);
                    break;
                case Asn1Tag.Sequence:
                    var sequenceNode = new Asn1Sequence();
                    sequenceNode.SetChildren(this.ReadObjectSequence(lengthOfLength, sequenceNode));
                    result = sequenceNode;
                    break;
                case Asn1Tag.Set:
                    var setNode = new Asn1Set();
                    setNode.SetChildren(this.ReadObjectSequence(lengthOfLength, setNode));
                    result = setNode;
                    break;
                case Asn1Tag.UtcTime:
                    result = this.ReadDateTime(lengthOfLength, false);
                    break;
                case Asn1Tag.GeneralizedTime:
                    result = this.ReadDateTime(lengthOfLength, true);
                    break;
                case Asn1Tag.BitString:
                    result = this.ReadStringValue(Encoding.UTF8, lengthOfLength);
                    break;
                case Asn1Tag.UTF8String:
                    result = this.ReadStringValue(Encoding.UTF8, lengthOfLength);
                    break;
                case Asn1Tag.UniversalString:
                    result = this.ReadStringValue(Encoding.UTF32, lengthOfLength);
                    break;
                case Asn1Tag.BMPString:
                    result = this.ReadStringValue(Encoding.Unicode, lengthOfLength);
                    break;
                case Asn1Tag.NumericString:
                case Asn1Tag.PrintableString:
                case Asn1Tag.GraphicString:
                case Asn1Tag.VisibleString:
                case Asn1Tag.GeneralString:
                case Asn1Tag.CharacterString:
                    result = this.ReadStringValue(Encoding.UTF8, lengthOfLength);
                    break;
                case Asn1Tag.Unknown:
                    throw new InvalidFormatException("Long tag Identifiers are not supported");
                default:
                    // Unlisted tags with bit 0x20, the constructed flag, become a StateHolder that
                    // records the raw tag and holds the nested elements; any other unlisted tag
                    // leaves result null.
                    if ((tag & 32) > 0)
                    {
                        var tagged = new StateHolder();
                        tagged.SetValue(tag);
                        tagged.SetChildren(this.ReadObjectSequence(lengthOfLength, tagged));
                        result = tagged;
                    }
                    break;
            }

            if (result != null)
            {
                result.SetData(tagBuffer);
                result.SetParent(parent);
                sequence.Add(result);
            }
            else
            {
                // Content of an unrecognised primitive tag is skipped, so the next tag is read at
                // the right place.
                this.stream.Seek((long)lengthOfLength, SeekOrigin.Current);
            }
        }
        // Lands exactly at ctx + length whatever the loop consumed, so the caller's loop resumes
        // right after this container. Example: content starting at 10 with length 5 that stops at
        // 14, one byte short of another element, seeks 1 forward to 15.
        this.stream.Seek((ctx + (long)length) - this.stream.Position, SeekOrigin.Current);

        return sequence.ToArray();
    }

    private ByteArrayText ReadOctetString(ulong length)
    {
        var value = new byte[length];
        this.stream.Read(value, 0, value.Length);

        var result = new ByteArrayText();
        result.bfez(value);
        return result;
    }

    private BooleanBox ReadBooleanObject(ulong length)
    {
        var result = new BooleanBox();
        // Only the first content byte is read, and any non-zero byte means true.
        result.bfez(this.stream.ReadByte() > 0);
        return result;
    }

    private DateTimeFormatter ReadDateTime(ulong length, bool utcTime)
    {
        // Time content is decoded as UTF-8 text before it is parsed.
        var time = ParseDateTime(this.ReadStringObject(Encoding.UTF8, length), utcTime);
        var result = new DateTimeFormatter();
        result.bfez(time);
        return result;
    }

    private string ReadStringObject(Encoding encoding, ulong length)
    {
        var buffer = new byte[length];
        this.stream.Read(buffer, 0, (int)length);
        return encoding.GetString(buffer);
    }

    private Asn1String2 ReadStringValue(Encoding encoding, ulong length)
    {
        var result = new Asn1String2();
        result.bfez(this.ReadStringObject(encoding, length));
        return result;
    }

    /// <summary>
    /// Decodes base-128 arcs: each byte adds seven bits, and a set high bit means more bytes
    /// follow. Example: 2A 86 48 gives 42, which splits into "1.2", then (6 &lt;&lt; 7) | 72 = 840,
    /// so the result is "1.2.840".
    /// </summary>
    private string ReadObjectIdentifier(ulong length)
    {
        var sb = new StringBuilder();
        ulong value = 0;
        var shifts = 0;
        ulong read = 0;
        var readFirst = true;
        do
        {
            // Allows at most nine bytes (63 bits) in one arc, so value never exceeds its 64 bits.
            if (shifts > 57)
            {
                throw new InvalidFormatException("Integer values greater than 64 bits are not supported");
            }
            var number = this.stream.ReadByte();
            value <<= 7;
            value |= (byte)(number & 0x7F);
            read += 1;
            if ((number & 0x80) == 0)
            {
                if (readFirst)
                {
                    // The first encoded arc packs two arcs: values below 40 start with 0, values
                    // below 80 start with 1, and the rest start with 2, with the remainder after
                    // that; 42 becomes 1.2 and 100 becomes 2.20.
                    var first = value >= 80 ? 2U : value >= 40 ? 1U : 0U;
                    var second = value - (first * 40);
                    sb.Append(first.ToString());
                    sb.Append('.');
                    sb.Append(second.ToString());
                    readFirst = false;
                }
                else
                {
                    sb.Append('.');
                    sb.Append(value.ToString());
                }               
                
                value = 0;
                shifts = 0;
                continue;
            }
            shifts += 7;
        } while (read < length);

        // Content that ends while an arc is still open is marked with the ".not_completed" suffix
        // instead of failing.
        if (value != 0)
        {
            sb.Append(".not_completed");
        }

        return sb.ToString();
    }

    private ByteArrayValue ReadIntegerObject(ulong length)
    {
        // Integer content is kept as its raw bytes; no numeric decoding happens here.
        var value = new byte[length];
        this.stream.Read(value, 0, value.Length);

        var result = new ByteArrayValue();
        result.bfez(value);
        return result;
    }

    private int ReadObjectTag()
    {
        // Only single-byte tags are read; multi-byte tag numbers are not assembled here.
        return this.stream.ReadByte();
    }

    private ulong ReadLength()
    {
        // In the short form, a first byte up to 127 is the length itself.
        var n = this.stream.ReadByte();
        if (n <= 127)
        {
            return (byte)n;
        }

        // 0x80 is the indefinite-length marker, and it is rejected.
        if (n == 128)
        {
            throw new InvalidFormatException("Integer values greater than 64 bits are not supported");
        }
        // In the long form, the low seven bits count the length bytes that follow; for example, 82
        // 01 F4 names two bytes, which are handed to Base128Decoder.bozl.
        var size = n & 0x7F;
        var buffer = new byte[size];
        this.stream.Read(buffer, 0, size);
        return Base128Decoder.bozl(buffer);
    }
}
