/*
 * Wraps a header Channel and an optional trailer describing encrypted content. It exposes the
 * header's fields, derives a key from its entries and streams data through an authenticator to
 * produce a check result. StartWriting must come first, because it creates the authenticator on
 * its first call and initialises it on every call. The write methods then feed content, and
 * CompleteWrite appends the raw data and the derived key and returns the authenticator's verdict.
 * For kind 1, line breaks are normalised to CR LF. Merge combines two messages whose keys match.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SecureMessage
{
    private readonly Channel header;

    private readonly int kind;

    private readonly edu trailer;

    private AuthenticatorBase authenticator;

    private byte lastByte;

    /// <summary>
    /// The element read from the connection must be a Channel; anything else throws an IOException.
    /// </summary>
    internal SecureMessage(Connection connection) : this(ToChannel(connection.ReadElement()))
    {
    }

    internal SecureMessage(Channel block) : this(block, null)
    {
    }

    internal SecureMessage(Channel block, edu extra)
    {
        // A null block throws. kind is captured once here and steers the write path, while Kind()
        // reads the header again on each call.
        header = block ?? throw new ArgumentNullException("headerBlock");
        kind = header.exbo();
        trailer = extra;
    }

    private static Channel ToChannel(Peer peer)
    {
        if (peer is Channel channel)
            return channel;
        throw new IOException("Unexpected encryption info stream type: " + peer);
    }

    public int Tag()
    {
        return header.exbn();
    }

    public MessageGroup Group()
    {
        return header.exbs();
    }

    public Extent2 Extent()
    {
        return header.exbt();
    }

    public byte[] Payload()
    {
        return header.exbq();
    }

    public bool IsValid()
    {
        // IsValid is true only for kinds 16 to 19.
        return IsHandshakeType(Kind());
    }

    public void StartWriting(Packet packet)
    {
        // Resetting lastByte stops a leading LF of a new write from being paired with a CR from
        // the previous write.
        lastByte = 0;
        ItemResult result = packet.ecop();
        // The authenticator is built from the header's group and extent only on the first call;
        // later calls reuse it and just reinitialise it with the new result.
        if (authenticator == null)
            authenticator = StreamFactory3.eimn(header.exbs(), header.exbt(), result);
        try
        {
            authenticator.acra(false, result);
        }
        catch (CryptoException ex)
        {
            throw new ExceptionBase3("Unable to initialize cipher", ex);
        }
    }

    public void WriteByte(byte value)
    {
        // Calling this before StartWriting fails, because the authenticator is still null.
        if (kind == 1)
            WriteNormalized(value);
        else
            authenticator.acra(value);
    }

    private void WriteNormalized(byte value)
    {
        // Every CR, every lone LF and every CR LF pair becomes a single CR LF. For example
        // "a\r\nb\nc\r" is written as a CR LF b CR LF c CR LF.
        if (value == 13)
            WriteLineBreak();
        else if (value == 10)
        {
            if (lastByte != 13)
                WriteLineBreak();
        }
        else
            authenticator.acra(value);
        lastByte = value;
    }

    private void WriteLineBreak()
    {
        authenticator.acra((byte)13);
        authenticator.acra((byte)10);
    }

    public void WriteBytes(byte[] data)
    {
        WriteRange(data, 0, data.Length);
    }

    public void WriteRange(byte[] data, int offset, int count)
    {
        if (kind == 1)
        {
            // A count of zero writes nothing; bytes pass one at a time so that normalisation can
            // track lastByte.
            for (int end = offset + count, i = offset; i != end; i++)
                WriteNormalized(data[i]);
        }
        else
            authenticator.acra(data, offset, count);
    }

    public bool CompleteWrite()
    {
        // The header's raw data is fed after the content, then the derived key goes to acra, whose
        // result is returned.
        byte[] raw = RawData();
        authenticator.acra(raw, 0, raw.Length);
        return authenticator.acra(DeriveKey());
    }

    private void WriteBlock(int type, byte[] data)
    {
        // A block is one type byte, then a four-byte big-endian length, then the data; for example
        // type 180 with 300 bytes is prefixed B4 00 00 01 2C.
        WriteBytes(new byte[] { (byte)type, (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
        WriteBytes(data);
    }

    private void WritePacket(Packet packet)
    {
        byte[] data = GetPacketBytes(packet);
        // A packet is prefixed with 153 and a two-byte big-endian length; for example 300 bytes
        // gives 99 01 2C.
        WriteBytes(new byte[] { 153, (byte)(data.Length >> 8), (byte)data.Length });
        WriteBytes(data);
    }

    public bool WriteBundle(MessageBundle bundle, Packet packet)
    {
        WritePacket(packet);
        try
        {
            MemoryStream stream = new MemoryStream();
            // Items are serialised into memory first so that the block length is known before
            // anything is written.
            foreach (MessageItem item in bundle.cvns())
                item.cajr(stream);
            WriteBlock(209, stream.ToArray());
        }
        catch (IOException ex)
        {
            throw new ExceptionBase3("Unable to create DocumentProperties block", ex);
        }
        return CompleteWrite();
    }

    public bool WriteText(string text, Packet packet)
    {
        WritePacket(packet);
        // The text is written as a UTF-8 block of type 180 between the packet and completion.
        WriteBlock(180, ByteStringConverter.Utf8StringToBytes(text));
        return CompleteWrite();
    }

    public bool WritePair(Packet first, Packet second)
    {
        WritePacket(first);
        WritePacket(second);
        return CompleteWrite();
    }

    public bool WriteTyped(Packet packet)
    {
        // Only kinds 32 and 40 are accepted, and the check runs before anything is written.
        if (Kind() != 32 && Kind() != 40)
            throw new InvalidOperationException("Only AES256-SHA512 or ExtensibleEncryption are supported");
        WritePacket(packet);
        return CompleteWrite();
    }

    public int Kind()
    {
        return header.exbo();
    }

    public long Size()
    {
        return header.exbp();
    }

    public DateTime Timestamp()
    {
        return jec.cfbc(header.exby());
    }

    public byte[] RawData()
    {
        return header.exbr();
    }

    public bool HasCertificates()
    {
        // True when either certificate array is present, even if the other one is null.
        return header.exbw() != null || header.exbx() != null;
    }

    public CertificateList Certificates()
    {
        return ToCertificateList(header.exbw());
    }

    public CertificateList OtherCertificates()
    {
        return ToCertificateList(header.exbx());
    }

    private static CertificateList ToCertificateList(Certificate[] certificates)
    {
        // A null array gives a null list, so callers of Certificates and OtherCertificates must
        // handle null.
        return certificates != null ? new CertificateList(certificates) : null;
    }

    public byte[] DeriveKey()
    {
        CertificateEntry[] entries = header.exbu();
        byte[] key;
        // Without entries the key is the header's exbv bytes. One entry gives that entry's euhe
        // bytes. Two entries are handled by group, and any other count throws.
        if (entries != null)
        {
            if (entries.Length == 1)
                key = entries[0].bsij().euhe();
            else if (Group() == MessageGroup.SHA512)
            {
                if (entries.Length != 2)
                    throw new InvalidOperationException();
                BigNumber first = entries[0].bsij();
                BigNumber second = entries[1].bsij();
                // This specific combination of values yields a key of nnd.cysy bytes taken from
                // first.euha(918).
                if (first.eugp() == 918 && second.Equals(BigNumber.eufp) && first.eugw(912).Equals(BigNumber.eugn(64)))
                {
                    key = new byte[nnd.cysy];
                    BigIntegerConverter.cqiz(first.euha(918), key, 0, key.Length);
                }
                else
                {
                    // Otherwise each number must have eugp no greater than 256; the first entry
                    // fills key bytes 0 to 31 and the second fills bytes 32 to 63.
                    if (first.eugp() > 256 || second.eugp() > 256)
                        throw new InvalidOperationException();
                    key = new byte[CipherConstants.yrd];
                    BigIntegerConverter.cqiz(entries[0].bsij(), key, 0, 32);
                    BigIntegerConverter.cqiz(entries[1].bsij(), key, 32, 32);
                }
            }
            else
            {
                if (entries.Length != 2)
                    throw new InvalidOperationException();
                try
                {
                    // For groups other than SHA512, the two entries are wrapped as AlgorithmIds in
                    // a DerSequence, and its ewmy encoding is the key.
                    key = new DerSequence(new AlgorithmId(entries[0].bsij()), new AlgorithmId(entries[1].bsij())).ewmy();
                }
                catch (IOException ex)
                {
                    throw new ExceptionBase3("Invalid encryption key data", ex);
                }
            }
        }
        else
            key = header.exbv();
        return key;
    }

    public byte[] ToBytes()
    {
        MemoryStream stream = new MemoryStream();
        WriteTo(stream);
        return stream.ToArray();
    }

    public void WriteTo(Stream stream)
    {
        WriteToOptional(stream, false);
    }

    public void WriteToOptional(Stream stream, bool headerOnly)
    {
        // A header-only write happens only when both certificate lists exist and both report ceco;
        // otherwise nothing at all is written.
        if (headerOnly)
        {
            CertificateList certificates = Certificates();
            CertificateList otherCertificates = OtherCertificates();
            if (certificates == null || otherCertificates == null || !certificates.ceco() || !otherCertificates.ceco())
                return;
        }
        Writer writer = Writer.eepy(stream);
        writer.eeqc(header);
        // The trailer follows the header only in a full write and only when one was supplied.
        if (!headerOnly && trailer != null)
            writer.eeqc(trailer);
    }

    private static byte[] GetPacketBytes(Packet packet)
    {
        try
        {
            return packet.ecnu.ejzv();
        }
        catch (IOException ex)
        {
            throw new ExceptionBase3("Unable to extract encryption verifier block", ex);
        }
    }

    public static bool IsHandshakeType(int value)
    {
        // The unsigned subtraction tests 16 to 19 in one comparison: 19 gives 3 and passes, while
        // 15 wraps to 0xFFFFFFFF and fails.
        if ((uint)(value - 16) <= 3u)
            return true;
        return false;
    }

    public static bool SameKeys(SecureMessage first, SecureMessage second)
    {
        return ArrayComparer.bxfu(first.header.exbv(), second.header.exbv());
    }

    public static SecureMessage Merge(SecureMessage first, SecureMessage second)
    {
        if (!SameKeys(first, second))
            throw new ArgumentException("Unmerageable encryption info blocks");
        // Both messages must have other certificates, because cecz is called without a null check.
        Certificate[] firstCertificates = first.OtherCertificates().cecz();
        List<Certificate> merged;
        Certificate[] secondCertificates = second.OtherCertificates().cecz();
        // The union keeps the first message's order and appends unseen certificates from the
        // second by Contains; for example [A,B] and [B,C] give [A,B,C].
        merged = new List<Certificate>(firstCertificates);
        foreach (Certificate certificate in secondCertificates)
        {
            if (!merged.Contains(certificate))
                merged.Add(certificate);
        }
        Certificate[] combined = merged.ToArray();
        // Every field except the merged certificate list comes from the first message.
        return new SecureMessage(new Channel(first.Kind(), first.Size(), first.Group(), first.Extent(), first.Certificates()?.cecz(), combined, first.Payload(), first.header.exbu()));
    }
}
