/*
 * Wraps an ASN.1 pair sequence whose first element holds the content and whose optional second
 * element holds the signature data. The byte and stream constructors parse through Asn1Reader and
 * report parse errors as IOException. The accessors read parts of either element, and
 * VerifySignature checks the first element's bytes against the stored signature.
 */
using System;
using System.Collections.Generic;
using System.IO;


internal sealed class SignatureContainer : StyleNameProvider
{
    private PairSequence2 sequence;

    public SignatureContainer(PairSequence2 sequence)
    {
        this.sequence = sequence;
    }

    public SignatureContainer(byte[] data) : this(new Asn1Reader(data))
    {
    }

    public SignatureContainer(Stream stream) : this(new Asn1Reader(stream))
    {
    }

    /// <summary>
    /// Only ArgumentException and InvalidCastException are rewrapped, as IOException with the
    /// original message appended.
    /// </summary>
    private SignatureContainer(Asn1Reader reader)
    {
        try
        {
            sequence = PairSequence2.FromObject(reader.dlyo());
        }
        catch (ArgumentException ex)
        {
            throw new IOException(StringTable.cgza(1246134235) + ex.Message);
        }
        catch (InvalidCastException ex)
        {
            throw new IOException(StringTable.cgza(1246134235) + ex.Message);
        }
    }

    public byte[] GetContentBytes()
    {
        try
        {
            return sequence.GetFirst().ToByteArray();
        }
        catch (IOException ex)
        {
            throw new bkp(StringTable.cgza(1246134209), ex);
        }
    }

    public int GetVersion()
    {
        // The stored value is offset by one, so a stored 0 returns version 1.
        return sequence.GetFirst().ekig().dbxm() + 1;
    }

    public GeneralName GetCertificate()
    {
        return GeneralName.GetInstance(sequence.GetFirst().ekih());
    }

    public Annotation2 GetSignatureInfo()
    {
        return Annotation2.dtxc(sequence.GetFirst().ekij());
    }

    protected override Annotation2 GetStyleSheet()
    {
        return GetSignatureInfo();
    }

    public string GetSubjectName()
    {
        // Returns null when there is no second element, as GetSignatureBytes and GetSigners also
        // do.
        if (!HasSignatures())
            return null;

        return sequence.GetSecond().cxii().eelh().czge();
    }

    public byte[] GetSignatureBytes()
    {
        if (!HasSignatures())
            return null;

        return sequence.GetSecond().cxik();
    }

    /// <summary>
    /// A null value list yields an empty list, and values for which ConfigEnvelope.daii returns
    /// null are skipped.
    /// </summary>
    private List<DigitalSignature2> CollectSigners()
    {
        List<DigitalSignature2> signers = new List<DigitalSignature2>();
        ValueList2 values = sequence.GetSecond().cxil();
        if (values != null)
        {
            foreach (DocumentHandleBase value in values)
            {
                ConfigEnvelope envelope = ConfigEnvelope.daii(value);
                if (envelope != null)
                    signers.Add(new DigitalSignature2(envelope));
            }
        }

        return signers;
    }

    public DigitalSignature2[] GetSigners()
    {
        if (!HasSignatures())
            return null;

        return CollectSigners().ToArray();
    }

    public bool HasSignatures()
    {
        return sequence.GetSecond() != null;
    }

    /// <summary>
    /// Throws bkp when no second element exists. Otherwise it builds a verifier chosen by the
    /// subject name, feeds it the first element's bytes, and compares the result with the signature
    /// bytes.
    /// </summary>
    public bool VerifySignature(AsymmetricKey key)
    {
        if (!HasSignatures())
            throw new bkp(StringTable.cgza(1246134183));

        try
        {
            IStreamBuffer2 verifier = ezy.bdil(GetSubjectName());
            verifier.Initialize(false, (ICipherParameters2)key);
            byte[] content = sequence.GetFirst().ToByteArray();
            verifier.Write(content, 0, content.Length);
            return verifier.Verify(GetSignatureBytes());
        }
        catch (Exception ex)
        {
            throw new bkp(StringTable.cgza(1246132584) + ex, ex);
        }
    }

    public byte[] GetRawBytes()
    {
        return sequence.ToByteArray();
    }
}
