using System;
using System.IO;
using System.Text;

/// <summary>
/// An object identifier in dotted decimal form, encoded under universal tag 6: the first two
/// arcs combined as 40 * first + second, each arc in base-128 digits.
/// </summary>
internal sealed class ObjectIdentifier : PdfObject
{
    private readonly string identifier;

    public ObjectIdentifier(string identifier)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException("identifier");
        }
        if (!IsValidIdentifier(identifier))
        {
            throw new FormatException("string " + identifier + " not an OID");
        }
        this.identifier = identifier;
    }

    internal ObjectIdentifier(byte[] contents)
    {
        this.identifier = Decode(contents);
    }

    public string Id => identifier;

    public string GetId()
    {
        return identifier;
    }

    public static ObjectIdentifier GetInstance(object obj)
    {
        if (obj == null || obj is ObjectIdentifier)
        {
            return (ObjectIdentifier)obj;
        }
        if (obj is AsnEncodable && ((AsnEncodable)obj).GetContent() is ObjectIdentifier)
        {
            return (ObjectIdentifier)((AsnEncodable)obj).GetContent();
        }
        if (obj is byte[])
        {
            return GetInstance(ReadFromBytes((byte[])obj));
        }
        throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name, "obj");
    }

    private static bool IsValidIdentifier(string identifier)
    {
        string[] arcs = identifier.Split('.');
        if (arcs.Length < 2 || arcs[0].Length != 1 || arcs[0][0] < '0' || arcs[0][0] > '2')
        {
            return false;
        }
        foreach (string arc in arcs)
        {
            if (arc.Length == 0)
            {
                return false;
            }
            foreach (char c in arc)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
        }
        return true;
    }

    private static string Decode(byte[] contents)
    {
        StringBuilder text = new StringBuilder();
        BigNumber value = BigNumber.Zero;
        bool first = true;
        foreach (byte b in contents)
        {
            value = value.ShiftLeft(7).Or(BigNumber.ValueOf(b & 0x7F));
            if ((b & 0x80) != 0)
            {
                continue;
            }
            if (first)
            {
                int head = value.CompareTo(BigNumber.ValueOf(80)) >= 0 ? 2 : value.IntValue / 40;
                text.Append(head);
                value = value.Subtract(BigNumber.ValueOf(head * 40));
                first = false;
            }
            text.Append('.').Append(value.ToString());
            value = BigNumber.Zero;
        }
        return text.ToString();
    }

    private byte[] Encode()
    {
        MemoryStream buffer = new MemoryStream();
        string[] arcs = identifier.Split('.');
        WriteArc(buffer, new BigNumber(arcs[1]).Add(BigNumber.ValueOf(int.Parse(arcs[0]) * 40)));
        for (int i = 2; i < arcs.Length; i++)
        {
            WriteArc(buffer, new BigNumber(arcs[i]));
        }
        return buffer.ToArray();
    }

    private static void WriteArc(Stream output, BigNumber value)
    {
        int count = Math.Max(1, (value.BitLength + 6) / 7);
        for (int i = count - 1; i >= 0; i--)
        {
            int digit = value.ShiftRight(i * 7).IntValue & 0x7F;
            output.WriteByte((byte)(i > 0 ? digit | 0x80 : digit));
        }
    }

    internal override void WriteTo(Asn1OutputStream output)
    {
        output.WriteEncoded(6, Encode());
    }

    protected override bool IsEqualTo(PdfObject other)
    {
        ObjectIdentifier oid = other as ObjectIdentifier;
        return oid != null && identifier.Equals(oid.identifier);
    }

    protected override int ComputeHashCode()
    {
        return identifier.GetHashCode();
    }

    public override string ToString()
    {
        return identifier;
    }
}
