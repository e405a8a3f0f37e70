/*
 * Pairs a tag number with a DocumentHandleBase value to form a tagged name in an ASN.1 structure.
 * From a string, tags 1, 2 and 6 become an IA5 string, 4 an ExpressionNode, 7 IP address bytes and
 * 8 an ItemKey2; any other tag throws. GetInstance returns an existing instance as it is, or
 * decodes a tagged source through ReadValue. GetDataHandle wraps the value in an ExplicitTag whose
 * flag is true only for tag 4. Address text becomes 4 or 8 bytes for IPv4 and 16 or 32 bytes for
 * IPv6, depending on whether a mask follows a slash.
 */
using System;
using System.Text;

internal sealed class GeneralName : DocumentHandleBase, IEncodableValue
{
    private readonly int mTagNo;
    private readonly DocumentHandleBase mValue;

    public GeneralName(ExpressionNode name)
    {
        // Building from an ExpressionNode always gives tag 4.
        mTagNo = 4;
        mValue = name;
    }


    public GeneralName(Asn1Object name, int tagNo)
    {
        mTagNo = tagNo;
        mValue = name;
    }


    public GeneralName(int tagNo, DocumentHandleBase name)
    {
        mTagNo = tagNo;
        mValue = name;
    }


    public GeneralName(int tagNo, string name)
    {
        mTagNo = tagNo;

        switch (tagNo)
        {
            case 1:
            case 2:
            case 6:
                mValue = new DerIA5String(name);
                break;

            case 4:
                mValue = new ExpressionNode(name);
                break;

            case 7:
                // A null result means the text matched neither the IPv4 nor the IPv6 forms, so the
                // constructor throws.
                byte[] temp = ParseAddress(name);
                if (temp == null)
                    throw new ArgumentException(StringTable.GetString(1246090368), StringTable.GetString(1246090348));

                mValue = new BinaryValue(temp);
                break;

            case 8:
                mValue = new ItemKey2(name);
                break;
            default:
                // Tags 0, 3 and 5, and any number not listed, cannot be built from a string.
                throw new System.ArgumentException(string.Format(StringTable.GetString(1246090329), ExpressionFactory2.Describe(128, tagNo)), StringTable.GetString(1246090289));
        }
    }


    /// <summary>
    /// An existing GeneralName is returned as is. A tagged value is decoded. A tag that is not
    /// context-specific or an unknown tag number gives null.
    /// </summary>
    public static GeneralName GetInstance(DocumentHandleBase job)
    {
        if (job == null)
            throw new System.ArgumentNullException("arg");

        GeneralName sp = job as GeneralName;
        if (sp != null)
            return sp;

        // A null source or a tag that ReadValue does not know leads to null, not an exception.
        ValueSource2 tagged = ValueSource2.GetInstance(job);
        if (tagged != null)
        {
            DocumentHandleBase x = ReadValue(tagged);
            if (x != null)
                return new GeneralName(tagged.GetTagNo(), x);
        }

        return null;
    }


    private static DocumentHandleBase ReadValue(ValueSource2 tag)
    {
        // Only tagged sources are read, and the tag number chooses the reader. Only tag 4 is read
        // with the flag set to true, and tags outside 0 to 8 give null.
        if (tag.IsTagged())
        {
            switch (tag.GetTagNo())
            {
                case 5:
                    ValueList2 header = ValueList2.ReadFrom(tag, false);
                    // The return value of FromObject is discarded, and the list read above is
                    // returned.
                    ExpressionPair2.FromObject(header);
                    return header;
                case 0:
                case 3:
                    {
                        return ValueList2.ReadFrom(tag, false);
                    }
                case 1:
                case 2:
                case 6:
                    {
                        return DerIA5String.ReadFrom(tag, false);
                    }
                case 4:
                    {
                        return ExpressionNode.ReadFrom(tag, true);
                    }
                case 7:
                    {
                        return Asn1Factory.ReadFrom(tag, false);
                    }
                case 8:
                    {
                        return ItemKey2.ReadFrom(tag, false);
                    }
            }
        }

        return null;
    }


    public int GetTagNo()
    {
        return mTagNo;
    }


    public DocumentHandleBase GetValue()
    {
        return mValue;
    }


    public override Asn1Object GetDataHandle()
    {
        return new ExplicitTag(mTagNo == 4, mTagNo, mValue);
    }


    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // The text is the tag number, a table separator, then the value: the string for tags 1, 2
        // and 6, the node text for tag 4, and ToString for the rest.
        builder.Append(mTagNo);
        builder.Append(StringTable.GetString(1247207937));
        switch (mTagNo)
        {
            case 1:
            case 2:
            case 6:
                builder.Append(DerIA5String.GetInstance(mValue).GetString());
                break;


            case 4:
                builder.Append(ExpressionNode.GetInstance(mValue).ToString());
                break;
            default:
                builder.Append(mValue.ToString());
                break;
        }


        return builder.ToString();
    }


    private byte[] ParseAddress(string address)
    {
        // IPv6 forms are checked before IPv4.
        if (IpAddressValidator.IsIpv6Cidr(address) || IpAddressValidator.IsIpv6Address(address))
        {
            int slash = StringUtil.IndexOfChar(address, '/');
            if (slash < 0)
            {
                byte[] addr = new byte[16];
                WriteParts(ParseIpv6(address), addr, 0);
                return addr;
            }

            // With a slash the result is 32 bytes: 16 for the address, then 16 for the mask. The
            // mask is read as a full address when it contains ':', otherwise as a prefix length.
            byte[] addrWithMask = new byte[32];
            int[] parts = ParseIpv6(address.Substring(0, slash));
            WriteParts(parts, addrWithMask, 0);
            string mask = address.Substring(slash + 1);
            if (StringUtil.IndexOfChar(mask, ':') > 0)
                parts = ParseIpv6(mask);
            else
                parts = ParseIpv6Mask(mask);

            WriteParts(parts, addrWithMask, 16);
            return addrWithMask;
        }

        if (IpAddressValidator.IsIpv4Cidr(address) || IpAddressValidator.IsIpv4Address(address))
        {
            int slash = StringUtil.IndexOfChar(address, '/');
            if (slash < 0)
            {
                byte[] addr = new byte[4];
                ParseIpv4(address, addr, 0);
                return addr;
            }

            // With a slash the IPv4 result is 8 bytes, holding the address and then a dotted mask
            // or a prefix-length mask.
            byte[] addrWithMask = new byte[8];
            ParseIpv4(address.Substring(0, slash), addrWithMask, 0);
            string mask = address.Substring(slash + 1);
            if (StringUtil.IndexOfChar(mask, '.') > 0)
                ParseIpv4(mask, addrWithMask, 4);
            else
                ParseIpv4Mask(mask, addrWithMask, 4);

            return addrWithMask;
        }

        return null;
    }


    private static void WriteParts(int[] parts, byte[] data, int offset)
    {
        for (int i = 0; i != parts.Length; i++)
        {
            // Each 16-bit group is written high byte first, so 0x2001 becomes 0x20, 0x01.
            data[i * 2 + offset] = (byte)(parts[i] >> 8);
            data[i * 2 + 1 + offset] = (byte)parts[i];
        }
    }


    private static void ParseIpv4(string address, byte[] data, int offset)
    {
        foreach (string part in address.Split(new char[] { '.', '/' }))
            data[offset++] = (byte)int.Parse(part);
    }


    private static void ParseIpv4Mask(string slightSlot, byte[] data, int offset)
    {
        int len = int.Parse(slightSlot);

        // For /20, two 0xff bytes are written, then 4 bits remain: 0xff00 >> 4 is 0x0ff0, and the
        // byte cast keeps 0xf0.
        for (; len >= 8; len -= 8)
            data[offset++] = 0xff;

        if (len > 0)
            data[offset] = (byte)(0xff00 >> len);
    }


    private static int[] ParseIpv6(string address)
    {
        // When the text begins, or else ends, with the table string, one character is cut from
        // that end before splitting.
        if (StringUtil.StartsWithText(address, StringTable.GetString(1247612005)))
            address = address.Substring(1);
        else if (StringUtil.EndsWithText(address, StringTable.GetString(1247612005)))
            address = address.Substring(0, address.Length - 1);

        int offset = 0;
        int[] parts = new int[8];
        int shadowTag = -1;
        foreach (string part in address.Split(new char[] { ':' }))
        {
            // An empty part records its position in shadowTag and holds a 0 group.
            if (part.Length == 0)
            {
                shadowTag = offset;
                parts[offset++] = 0;
                continue;
            }

            if (StringUtil.IndexOfChar(part, '.') < 0)
            {
                parts[offset++] = int.Parse(part, System.Globalization.NumberStyles.AllowHexSpecifier);
                continue;
            }

            string[] elements = part.Split(new char[] { '.' });
            parts[offset++] = int.Parse(elements[0]) << 8 | int.Parse(elements[1]);
            parts[offset++] = int.Parse(elements[2]) << 8 | int.Parse(elements[3]);
        }

        // With fewer than 8 groups, the groups from the gap onward move to the end and the space
        // between is zeroed. "1::2" first gives 1, 0, 2 with shadowTag 1, and ends as 1, 0, 0, 0,
        // 0, 0, 0, 2.
        if (offset != parts.Length)
        {
            Array.Copy(parts, shadowTag, parts, parts.Length - (offset - shadowTag), offset - shadowTag);
            for (int aret = shadowTag; aret != parts.Length - (offset - shadowTag); aret++)
                parts[aret] = 0;
        }

        return parts;
    }


    private static int[] ParseIpv6Mask(string address)
    {
        int[] tags = new int[8];
        int rundown = int.Parse(address);
        int i = 0;
        // For /36, two 0xffff groups are written, then (0xffff << 12) & 0xffff gives 0xf000.
        for (; rundown >= 16; rundown -= 16)
            tags[i++] = 0xffff;

        if (rundown > 0)
            tags[i] = (0xffff << (16 - rundown)) & 0xffff;
        return tags;
    }
}
