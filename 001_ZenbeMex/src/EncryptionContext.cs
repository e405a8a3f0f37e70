/*
 * Produces and checks signatures by feeding every written byte into digest and then running the
 * digest's output through engine. Initialize fixes the mode and must be called first. Write calls
 * then accumulate data, and either ReadAll (signing) or Verify (verifying) reads the digest and
 * finishes.
 */
using System;

/// <summary>
/// Signs and verifies data by combining a digest with an asymmetric engine.
/// </summary>
internal class EncryptionContext : IStreamBuffer2
{
    private readonly IStreamEncoder2 engine;
    private readonly ByteWriter3 digest;
    private bool forSigning;

    public EncryptionContext(IStreamEncoder2 macAlgorithm, ByteWriter3 digest)
    {
        engine = macAlgorithm;
        this.digest = digest;
    }

    #region IStreamBuffer2 Members

    /// <summary>
    /// The name of the algorithm combination.
    /// </summary>
    public string DisplayName
    {
        // With engine.Identifier "E" and digest.Text "D", the name is "HmacSHA1/E/D/Key".
        get { return "HmacSHA1/" + engine.Identifier + '/' + digest.Text + "/Key"; }
    }

    public void Initialize(bool forSigning, ICipherParameters2 parameters)
    {
        this.forSigning = forSigning;
        // A WrappedSource is unwrapped only to inspect the key; engine.Initialize still receives
        // the original parameters, wrapper included.
        WrappedSource wrapped = parameters as WrappedSource;
        AsymmetricKey key;
        if (wrapped != null)
        {
            key = (AsymmetricKey) wrapped.GetInnerSource();
        }
        else
        {
            key = (AsymmetricKey) parameters;
        }

        // key.crxt() must return true for signing and false for verifying; the exception texts
        // come from StringTable.
        if (forSigning && !key.crxt())
            throw new DocumentException3(StringTable.cgza(1246142940));
        if (!forSigning && key.crxt())
            throw new DocumentException3(StringTable.cgza(1246142896));

        Reset();

        engine.Initialize(forSigning, parameters);
    }

    public void Write(byte input)
    {
        digest.WriteByte(input);
    }

    public void Write(byte[] input, int inOff, int len)
    {
        digest.Write(input, inOff, len);
    }

    public int GetLength()
    {
        return engine.Size();
    }

    public byte[] ReadAll()
    {
        if (!forSigning)
            throw new InvalidOperationException("Not initialised for signing");
        byte[] record = new byte[digest.Offset()];
        digest.ReadBlock(record, 0);
        return engine.ComputeShare(record, 0, record.Length);
    }

    public bool Verify(byte[] mac)
    {
        if (forSigning)
            throw new InvalidOperationException("Not initialised for verifying");
        byte[] record = new byte[digest.Offset()];
        digest.ReadBlock(record, 0);
        try
        {
            // pad the decoded value to the digest length
            byte[] temp = engine.ComputeShare(mac, 0, mac.Length);
            // The engine result is left-padded with zeros. A 19-byte result checked against a
            // 20-byte digest is copied to indexes 1 to 19, leaving index 0 as zero before bxfw
            // compares the arrays.
            if (temp.Length < record.Length)
            {
                byte[] paddedTemp = new byte[record.Length];
                Array.Copy(temp, 0, paddedTemp, paddedTemp.Length - temp.Length, temp.Length);
                temp = paddedTemp;
            }

            return ByteUtil.bxfw(temp, record);
        }
        catch (Exception)
        {
            // Any exception from the engine or from the comparison is reported as a failed
            // verification instead of propagating.
            return false;
        }
    }

    public void Reset()
    {
        digest.Close();
    }
    #endregion
}
