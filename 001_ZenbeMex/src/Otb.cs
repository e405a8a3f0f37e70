/*
 * Produces an agreed key of a chosen length by feeding the base agreement's secret into a
 * key-derivation function. The output length in bits comes from DBb.o for the algorithm. The KDF
 * is initialised with that algorithm, the length and the secret bytes, and is then read into a
 * buffer.
 */
using System;

internal sealed class Otb : Mtb
{
    private readonly string algorithm;

    private readonly Ttb kdf;

    /// <summary>
    /// Both arguments are required, and algorithm is checked first.
    /// </summary>
    public Otb(string algorithm, Ttb kdf)
    {
        if (algorithm != null)
        {
            if (kdf != null)
            {
                this.algorithm = algorithm;
                this.kdf = kdf;
                return;
            }
            throw new ArgumentNullException(iEb.i(-612670669));
        }
        throw new ArgumentNullException(iEb.i(-612670522));
    }

    public override Hzb Ktb1RIb(Qsb publicKey)
    {
        Hzb hzb = base.Ktb1RIb(publicKey);
        int num = DBb.o(this.algorithm);
        Stb kdfParameters = new Stb(new Ilb(this.algorithm), num, this.GetSecretBytes(hzb));
        this.kdf.Ttb1RIa(kdfParameters);
        // The bit length becomes a byte count, so 256 bits gives a 32-byte buffer.
        byte[] array = new byte[num / 8];
        this.kdf.Ttb1RIc(array, 0, array.Length);
        return new Hzb(1, array);
    }

    private byte[] GetSecretBytes(Hzb secret)
    {
        // The secret is converted to a fixed-length byte array whose size is derived from the base
        // key's parameters.
        int num = qqb.a(base.a.e().i().h());
        return qqb.c(secret, num);
    }
}
