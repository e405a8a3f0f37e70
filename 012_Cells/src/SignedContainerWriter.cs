/*
 * Builds a signed binary container from the first CertificateEntry of an EntryList7.
 * BuildInjallaRioata wraps bytes from the entry's credential and a value derived from certNode in
 * nested DER sequences. BuildFile then signs that structure through the credential with Digest.MD5
 * and writes a header of offsets, the signature, a certificate section and two closing zero words.
 * The certificate section nests the credential's acka() bytes inside a store record followed by a
 * 12-byte zero terminator.
 */
using System.IO;

internal sealed class SignedContainerWriter
{
    private EntryList7 entries;

    private static readonly string DigestAlgorithmId = StringPool.Lookup(-187698246);

    [ToggleAttribute(true)]
    public SignedContainerWriter(EntryList7 asn1ts)
    {
        // A null list is rejected at once with an InvalidData FormulaException, so later calls can
        // enumerate entries without checks.
        if (asn1ts == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187698213));
        }
        entries = asn1ts;
    }

    public byte[] ToBytes(CalcContext certNode)
    {
        // Only the first entry is used because the loop returns on its first pass, and an empty
        // list returns null.
        foreach (CertificateEntry current in entries)
        {
            byte[] b = BuildInjallaRioata(certNode, current);
            return BuildFile(current, b);
        }
        return null;
    }

    public byte[] BuildFile(CertificateEntry hash, byte[] data)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
        string name = StringPool.Lookup(-187698275);
        byte[] signature = hash.GetCredential().acke(data, name, Digest.MD5);
        byte[] array = BuildCertificateSection(hash);
        // The header writes nine uint values, and the running offset starts at 44. With a 128-byte
        // signature and a 100-byte section the values are 128, 44, 100, 172, 0, 272, 0, 0 and 274.
        binaryWriter.Write((uint)signature.Length);
        uint num = 44;
        binaryWriter.Write(num);
        binaryWriter.Write((uint)array.Length);
        num += (uint)signature.Length;
        binaryWriter.Write(num);
        binaryWriter.Write(0u);
        num += (uint)array.Length;
        binaryWriter.Write(num);
        binaryWriter.Write(0u);
        binaryWriter.Write(0u);
        num += 2u;
        binaryWriter.Write(num);
        binaryWriter.Write(signature, 0, signature.Length);
        binaryWriter.Write(array, 0, array.Length);
        binaryWriter.Write((ushort)0);
        binaryWriter.Write((ushort)0);
        byte[] result = memoryStream.ToArray();
        memoryStream.Close();
        return result;
    }

    private byte[] BuildCertificateStore(CertificateEntry hash)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
        // The store record is written as 32, then 1, then the credential bytes prefixed by their
        // length.
        binaryWriter.Write(32u);
        binaryWriter.Write(1u);
        byte[] array = hash.GetCredential().acka();
        binaryWriter.Write((uint)array.Length);
        binaryWriter.Write(array, 0, array.Length);
        byte[] result = memoryStream.ToArray();
        memoryStream.Close();
        return result;
    }

    private byte[] GetCertificateStore(CertificateEntry hashAlgo)
    {
        return BuildCertificateStore(hashAlgo);
    }

    private byte[] BuildCertificateSection(CertificateEntry hash)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
        binaryWriter.Write(0u);
        binaryWriter.Write(1414677827u);
        byte[] array = GetCertificateStore(hash);
        binaryWriter.Write(array, 0, array.Length);
        byte[] array2 = BuildTerminator();
        binaryWriter.Write(array2, 0, array2.Length);
        byte[] result = memoryStream.ToArray();
        memoryStream.Close();
        return result;
    }

    private byte[] BuildTerminator()
    {
        return new byte[12];
    }

    private byte[] BuildInjallaRioata(CalcContext certNode, CertificateEntry hash)
    {
        MemoryStream memoryStream;
        string objectString = StringPool.Lookup(-187698575);
        byte[] content = hash.GetCredential().acke(objectString);
        memoryStream = new MemoryStream();
        // Tag 48 opens a DER SEQUENCE holding the credential's bytes for the pooled string plus an
        // empty OCTET STRING (4, 0), so its one-byte length is the content length plus 2.
        memoryStream.WriteByte(48);
        memoryStream.WriteByte((byte)(content.Length + 2));
        memoryStream.Write(content, 0, content.Length);
        memoryStream.WriteByte(4);
        memoryStream.WriteByte(0);
        objectString = DigestAlgorithmId;
        byte[] b = hash.GetCredential().acke(objectString);
        MemoryStream memoryStream2 = new MemoryStream();
        memoryStream2.WriteByte(48);
        memoryStream2.WriteByte((byte)(b.Length + 2));
        memoryStream2.Write(b, 0, b.Length);
        // The second sequence ends in a DER NULL (5, 0) after the bytes for DigestAlgorithmId.
        memoryStream2.WriteByte(5);
        memoryStream2.WriteByte(0);
        byte[] array = ComputeContentDigest(certNode);
        MemoryStream memoryStream3 = new MemoryStream();
        // The certNode-derived bytes go into an OCTET STRING, and every length in this method is
        // written as one byte.
        memoryStream3.WriteByte(4);
        memoryStream3.WriteByte((byte)array.Length);
        memoryStream3.Write(array, 0, array.Length);
        MemoryStream memoryStream4 = new MemoryStream();
        memoryStream4.WriteByte(48);
        // GetBuffer can hold spare capacity, so each copy is limited to the stream's Length.
        memoryStream4.WriteByte((byte)(memoryStream2.Length + memoryStream3.Length));
        memoryStream4.Write(memoryStream2.GetBuffer(), 0, (int)memoryStream2.Length);
        int count = (int)memoryStream3.Length;
        memoryStream4.Write(memoryStream3.GetBuffer(), 0, count);
        memoryStream2.Close();
        memoryStream3.Close();
        MemoryStream memoryStream5 = new MemoryStream();
        // The outer sequence joins the first sequence with the one pairing the algorithm and the
        // OCTET STRING.
        memoryStream5.WriteByte(48);
        memoryStream5.WriteByte((byte)(memoryStream.Length + memoryStream4.Length));
        memoryStream5.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        memoryStream5.Write(memoryStream4.GetBuffer(), 0, (int)memoryStream4.Length);
        memoryStream.Close();
        memoryStream4.Close();
        byte[] result = memoryStream5.ToArray();
        memoryStream5.Close();
        return result;
    }

    private byte[] ComputeContentDigest(CalcContext certNode)
    {
        // Returns the bytes of aufx on an eou built from certNode.
        eou eou = new eou(certNode);
        byte[] result = eou.aufx();
        return result;
    }
}
