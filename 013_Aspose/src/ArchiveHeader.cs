/*
 * Represents a named application record made of an eight-byte ASCII label, a three-byte code and a
 * byte payload, and writes them to a stream. The label and code decide which of two fixed
 * identities the record has, and that test steers the rest. Under the standard identity the
 * payload gets a 257-byte trailer appended. Under the alternate one a 16-bit level is packed into
 * a four-byte payload. LoadFrom picks its payload writer by the same test.
 */
using System;
using System.IO;
using System.Text;

[Codec(MarkerKind.Application)]
internal sealed class ArchiveHeader : ResourceRecord
{
    /// <summary>
    /// Payload bytes, possibly null; SetHeaderBytes may swap the caller's array for a longer copy.
    /// </summary>
    [Exposed]
    private byte[] auchCompression;
    [Exposed]
    private byte[] auchCreatorID = new byte[3];
    [Exposed]
    private byte[] auchNativeID = new byte[8];

    public ArchiveHeader()
    {

    }

    /// <summary>
    /// Label and code are set first because SetHeaderBytes tests them before appending the trailer;
    /// the final SetEnabled(false) overrides the true each setter leaves behind.
    /// </summary>
    public ArchiveHeader(string nativeId, byte[] creatorId, byte[] data)
    {
        SetLabel(nativeId);
        SetCode(creatorId);
        SetHeaderBytes(data);
        SetEnabled(false);
    }

    internal ArchiveHeader(string nativeId, string creatorId, byte[] data)
        : this(nativeId, Encoding.ASCII.GetBytes(creatorId), data) { }

    /// <summary>
    /// Returns 1 unless the record has the alternate identity and at least four payload bytes; then
    /// it reads the 16-bit value at offset 2 and maps it back through AdjustLevel, so a stored 4
    /// gives 5.
    /// </summary>
    internal int IsEnabled()
    {
        var length = 1;

        if ((IsAlternateCode(this)) &&
            (auchCompression != null) && (auchCompression.Length >= 4))
            length = AdjustLevel(BitConverter.ToUInt16(auchCompression, 2), false);

        return length;
    }

    /// <summary>
    /// Does nothing for other identities or negative sizes. The size is cast to ushort, so values
    /// above 65535 wrap, then AdjustLevel reduces it and it follows the fixed pair 3, 1; size 5
    /// stores 4.
    /// </summary>
    internal void SetLevel(int size)
    {
        if ((IsAlternateCode(this)) &&
            (size >= 0))
        {
            var intTemp = AdjustLevel((ushort)size, true);
            var bytesLength = BitConverter.GetBytes(intTemp);
            byte[] temp = { 3, 1, bytesLength[0], bytesLength[1] };
            auchCompression = temp;
        }
    }

    public byte[] GetCodeBytes()
    {
        return auchCreatorID;
    }

    /// <summary>
    /// Copies at most three bytes, cutting longer input and zero-filling shorter; null clears all
    /// three.
    /// </summary>
    public void SetCode(byte[] value)
    {
        if (value == null)
            Array.Clear(auchCreatorID, 0, 3);
        else
        {
            Array.Copy(value, 0, auchCreatorID, 0, Math.Min(value.Length, 3));
            if (value.Length < 3)
                Array.Clear(auchCreatorID, value.Length, 3 - value.Length);
        }
        SetEnabled(true);
    }

    public string GetLabel()
    {
        return Encoding.ASCII.GetString(auchNativeID, 0, 8).TrimEnd('\0');
    }

    public void SetLabel(string value)
    {
        if (value == null)
            Array.Clear(auchNativeID, 0, 8);
        else
        {
            var bytes = Encoding.ASCII.GetBytes(value);
            Array.Copy(bytes, 0, auchNativeID, 0, Math.Min(bytes.Length, 8));
            if (bytes.Length < 8)
                Array.Clear(auchNativeID, bytes.Length, 8 - bytes.Length);
        }
        SetEnabled(true);
    }

    public byte[] GetHeaderBytes()
    {
        return auchCompression;
    }

    public void SetHeaderBytes(byte[] value)
    {
        // Passing the array already held changes nothing, not even the enabled flag.
        if (auchCompression == value)
            return;
        auchCompression = value;
        SetEnabled(true);
        if (value == null)
            return;
        if (IsStandardCode(this))
        {
            // Looks for the trailer 1, 255, 254, ..., 1, 0: the last 256 bytes must count down to
            // 0 and the byte before them must be 1.
            var patternFound = value.Length >= 257;
            if (value.Length >= 257)
            {
                for (var i = 0; i < 256; i++)
                {
                    if (value[value.Length - 1 - i] != i)
                    {
                        patternFound = false;
                        break;
                    }
                }
                if ((patternFound) &&
                    (value[value.Length - 1 - 256] != 1))
                    patternFound = false;
            }

            // Without the trailer a copy 257 bytes longer is built, so 10 bytes become 267; the
            // caller's array is untouched, and input already ending in the trailer gets no second
            // one.
            if (!patternFound)
            {
                var temp = new byte[value.Length + 258 - 1];
                Array.Copy(value, 0, temp, 0, value.Length);
                var j = value.Length;
                temp[j] = 1;
                j++;
                for (byte i = 255; i > 0; i--)
                {
                    temp[j] = i;
                    j++;
                }
                temp[j] = 0;
                auchCompression = temp;
            }
        }
    }

    internal static ArchiveHeader FromRecord(MarkupDocument go)
    {
        return Create(go.ToByteArray());
    }

    internal static ArchiveHeader Create(byte[] data)
    {
        // Uses the standard identity, so SetHeaderBytes appends the trailer to data.
        return new ArchiveHeader(StringTable.Get(2013440825), StringTable.Get(2013440808), data);
    }

    internal static bool IsStandardCode(ArchiveHeader data)
    {
        return MatchesCode(data.GetLabel(), data.GetCodeBytes());
    }

    internal static bool MatchesCode(string nativeID, byte[] creatorID)
    {
        return MatchesIdentity(nativeID, StringTable.Get(2013440825), creatorID, StringTable.Get(2013440808));
    }

    internal static bool IsAlternateCode(ArchiveHeader data)
    {
        return MatchesIdentity(data.GetLabel(), StringTable.Get(2013453864), data.GetCodeBytes(), StringTable.Get(2013453851));
    }

    /// <summary>
    /// Saving (true) subtracts one from 2 or more and keeps 0 and 1; reading adds one to any
    /// nonzero value, so 4 becomes 5 and 65535 wraps to 0.
    /// </summary>
    internal static ushort AdjustLevel(ushort count, bool save2OldTable)
    {
        uint newCount;
        if ((count < 2) &&
            ((count != 1) ||
            (save2OldTable)))
        {
            newCount = count;
            return (ushort)newCount;
        }
        if (save2OldTable)
            newCount = (uint)(count - 1);
        else
            newCount = count + (uint)1;
        return (ushort)newCount;
    }

    public override void LoadFrom(Stream outStream)
    {
        if (outStream == null)
            throw new ArgumentNullException(StringTable.Get(2013440798));
        // The 11 equals the eight label bytes plus three code bytes written next.
        outStream.WriteByte(33);
        outStream.WriteByte(byte.MaxValue);
        outStream.WriteByte(11);
        outStream.Write(auchNativeID, 0, 8);
        outStream.Write(auchCreatorID, 0, 3);

        var logic = MatchKind.None;
        if (MatchesCode(GetLabel(), GetCodeBytes()))
            logic = MatchKind.Standard;
        else if (IsAlternateCode(this))
            logic = MatchKind.Alternate;
        DecoderFactory2.Create(logic).WriteTo(auchCompression, outStream);
    }

    private static bool MatchesIdentity(string nativeID, string expectedNativeID, byte[] creatorID, string expectedCreatorID)
    {
        // The code is decoded in full, zero padding included, while the label was already trimmed
        // of trailing zeros.
        return nativeID == expectedNativeID && Encoding.ASCII.GetString(creatorID) == expectedCreatorID;
    }
}
