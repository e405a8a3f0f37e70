/*
 * Holds a tagged name as a tag number plus a value node. The string constructor picks the value
 * type by tag, turning tag 7 into raw IP address bytes and rejecting tags it has no case for.
 * FromName returns an existing instance as is, or reads one from a SourceStream, where ReadName
 * chooses a reader by tag. ToAsn1Object and ToString both depend on the tag to choose how the
 * value is handled.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class GeneralName : NodeBase2, Asn1Tagged
{
    private readonly int tag;
    private readonly NodeBase2 name;

    public GeneralName(CertificateChain2 d)
    {
        // This constructor always uses tag 4.
        tag = 4;
        name = d;
    }

    public GeneralName(AsnObject d, int e)
    {
        tag = e;
        name = d;
    }

    public GeneralName(int d, NodeBase2 e)
    {
        tag = d;
        name = e;
    }

    public GeneralName(int d, string e)
    {
        tag = d;

        switch (d)
        {
            case 1:
            case 2:
            case 6:
                name = new NameHandle(e);
                break;

            case 4:
                name = new CertificateChain2(e);
                break;

            case 7:
                byte[] f = this.ParseIPAddress(e);

                // ParseIPAddress returns null when the string matches neither the IPv4 nor the
                // IPv6 checks.
                if (f == null)
                    throw new ArgumentException(StringTable2.Lookup(-2077950453), StringTable2.Lookup(-2077950409));

                name = new ByteSequence(f);
                break;

            case 8:
                name = new ResourceKey2(e);
                break;

            default:
                throw new ArgumentException(string.Format(StringTable2.Lookup(-2077950420), StructureFactory.awwv(128, d)), StringTable2.Lookup(-2077950396));
        }
    }

    /// <summary>
    /// Returns null when d cannot be read as a SourceStream or ReadName finds no matching tag.
    /// </summary>
    public static GeneralName FromName(NodeBase2 d)
    {
        if (d == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077950351));

        GeneralName x = d as GeneralName;
        if (x != null)
            return x;

        SourceStream y = SourceStream.acex(d);
        if (y != null)
        {
            NodeBase2 z = ReadName(y);
            if (z != null)
                return new GeneralName(y.acfc(), z);
        }

        return null;
    }

    private static NodeBase2 ReadName(SourceStream d)
    {
        // Tags 0, 3 and 5 are read as an ArgumentList, and tag 5 is also passed to jdd.cevn. Only
        // tag 4 passes true to its reader. Any other tag, or a false acex(), gives null.
        if (d.acex())
        {
            switch (d.acfc())
            {
                case 5:
                    ArgumentList x = ArgumentList.ammm(d, false);
                    jdd.cevn(x);
                    return x;

                case 0:
                case 3:
                    return ArgumentList.ammm(d, false);

                case 1:
                case 2:
                case 6:
                    return NameHandle.cnhv(d, false);

                case 4:
                    return CertificateChain2.ehfq(d, true);

                case 7:
                    return ByteSource2.cqyv(d, false);

                case 8:
                    return ResourceKey2.eock(d, false);
            }
        }

        return null;
    }

    public int GetNameType()
    {
        return tag;
    }

    public NodeBase2 GetNameValue()
    {
        return name;
    }

    public override AsnObject ToAsn1Object()
    {
        // The first argument is true only for tag 4.
        return new CurveFactory(tag == 4, tag, name);
    }

    public override string ToString()
    {
        StringBuilder d = new System.Text.StringBuilder();
        d.Append(tag);
        d.Append(StringTable2.Lookup(-2076721004));

        switch (tag)
        {
            case 1:
            case 2:
            case 6:
                d.Append(NameHandle.cnhu(name).ahfm());
                break;

            case 4:
                d.Append(CertificateChain2.ehfp(name).ToString());
                break;

            default:
                d.Append(name.ToString());
                break;
        }

        return d.ToString();
    }

    private byte[] ParseIPAddress(string d)
    {
        byte[] n;
        int i;
        byte[] id = null;

        if (HostValidator.IsIPv6Cidr(d) || HostValidator.IsIPv6(d))
        {
            i = d.IndexOf('/');
            if (i < 0)
            {
                id = new byte[16];
                this.CopyInts(this.ParseIPv6(d), id, 0);
            }
            else
            {
                id = new byte[32];
                int[] a = this.ParseIPv6(d.Substring(0, i));
                this.CopyInts(a, id, 0);

                string b = d.Substring(i + 1);
                int[] c;
                // A suffix in which akeo finds ':' is parsed as a full mask address; otherwise it
                // is a prefix length.
                if (TypeNameFormatter2.akeo(b, ':') > 0)
                    c = this.ParseIPv6(b);
                else
                    c = this.ParseIPv6Mask(b);
                this.CopyInts(c, id, 16);
            }
        }
        else if (HostValidator.IsIPv4Cidr(d) || HostValidator.IsIPv4(d))
        {
            i = d.IndexOf('/');
            if (i < 0)
            {
                id = new byte[4];
                this.ParseIPv4(d, id, 0);
            }
            else
            {
                n = new byte[8];
                this.ParseIPv4(d.Substring(0, i), n, 0);

                string m = d.Substring(i + 1);
                if (TypeNameFormatter2.akeo(m, '.') > 0)
                    this.ParseIPv4(m, n, 4);
                else
                    this.ParseIPv4Mask(m, n, 4);

                id = n;
            }
        }

        return id;
    }

    /// <summary>
    /// Each int goes in big-endian as two bytes at offset x + 2y, so 0x020A becomes 0x02, 0x0A;
    /// bits above the low 16 are dropped.
    /// </summary>
    private void CopyInts(int[] d, byte[] e, int x)
    {
        for (int y = 0; y != d.Length; y++)
        {
            e[(y * 2) + x] = (byte)(d[y] >> 8);
            e[(y * 2) + 1 + x] = (byte)d[y];
        }
    }

    private void ParseIPv4(string d, byte[] e, int x)
    {
        foreach (string m in d.Split('.', '/'))
        {
            e[x++] = (byte)int.Parse(m);
        }
    }

    /// <summary>
    /// Each full 8 bits of the prefix adds a 0xFF byte, and the rest becomes a partial byte. For
    /// example, 20 gives 255, 255, then 0xFF00 &gt;&gt; 4 = 0xFF0, which is cut to 0xF0.
    /// </summary>
    private void ParseIPv4Mask(string d, byte[] e, int x)
    {
        int i = int.Parse(d);
        for (; i >= 8; i -= 8)
        {
            e[x++] = 0xFF;
        }
        if (i > 0)
        {
            e[x] = (byte)(0xFF00 >> i);
        }
    }

    private int[] ParseIPv6(string d)
    {
        if (TypeNameFormatter2.aker(d, StringTable2.Lookup(-2076432151)))
            d = d.Substring(1);
        else if (TypeNameFormatter2.aket(d, StringTable2.Lookup(-2076432151)))
            d = d.Substring(0, d.Length - 1);

        int[] a = new int[8];
        int b = -1;
        int c = 0;
        foreach (string m in d.Split(':'))
        {
            int i = m.Length;
            // An empty segment marks the "::" gap. With a leading "::", two empties occur, and b
            // keeps the later one.
            if (i == 0)
            {
                b = c;
                a[c++] = 0;
            }
            else if (TypeNameFormatter2.akeo(m, '.') < 0)
            {
                a[c++] = int.Parse(m, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
            {
                string[] n = m.Split('.');
                a[c++] = (int.Parse(n[0]) << 8) | int.Parse(n[1]);
                a[c++] = (int.Parse(n[2]) << 8) | int.Parse(n[3]);
            }
        }
        // Groups after the gap are moved to the end and the gap is zero-filled. For "1::2", the
        // split gives a = 1,0,2 with b 1 and c 3; the copy puts 0,2 at indexes 6 and 7, and
        // indexes 1 to 5 are zeroed, giving 1,0,0,0,0,0,0,2.
        if (c != a.Length)
        {
            Array.Copy(a, b, a, a.Length - (c - b), c - b);
            for (int i = b; i != a.Length - (c - b); i++)
            {
                a[i] = 0;
            }
        }

        return a;
    }

    private int[] ParseIPv6Mask(string d)
    {
        int[] n = new int[8];

        int i = int.Parse(d);
        int k = 0;
        for (; i >= 16; i -= 16)
        {
            n[k++] = 0xFFFF;
        }
        if (i > 0)
        {
            // For example, a prefix of 20 gives one 0xFFFF group, then (0xFFFF << 12) & 0xFFFF,
            // which is 0xF000.
            n[k] = (0xFFFF << (16 - i)) & 0xFFFF;
        }
        return n;
    }
}
