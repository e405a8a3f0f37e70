/*
 * Derives MD5-based keys for a password-protected store and runs data through LUL ciphers built
 * from them. A file key is hashed from the password, K().Q(), four bytes of K().A() and Y().
 * Per-object keys add object and generation bytes to M(). Owner passwords are checked by
 * recovering a user password and passing it to fULiFp.
 */
using System.Linq;

internal class QUL : fUL
{
    internal QUL(yUL d, DUp v, string c) : base(d, v, c)
    {
    }

    private static readonly byte[] SaltMarker = new byte[]{ 0x73, 0x41, 0x6C, 0x54 };

    internal override byte[] fULiFF(byte[] data, long objectNumber, long generation)
    {
        // addSalt is false here, so SaltMarker is never appended on this path.
        LUL cipher = new LUL(QULiFB(objectNumber, generation, false));
        return cipher.n(data);
    }

    internal override byte[] fULiFj(string text, long objectNumber, long generation)
    {
        byte[] bytes = fUL.V(text);
        return this.fULiFF(bytes, objectNumber, generation);
    }

    protected override bool fULiFy(byte[] ownerPassword)
    {
        byte[] userPassword = QULiFv(ownerPassword);
        return this.fULiFp(userPassword);
    }

    protected virtual byte[] QULiFv(byte[] ownerPassword)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            // The cipher key is the first K().s() bytes of the owner password's MD5 hash. Applying
            // the cipher to K().Q() yields the candidate user password.
            LUL cipher = new LUL(md5.ComputeHash(ownerPassword).Take(this.K().s()).ToArray());
            return cipher.n(this.K().Q());
        }
    }

    protected override bool fULiFp(byte[] userPassword)
    {
        LUL cipher = new LUL(QULiFc(userPassword));
        // The password is accepted when ciphering fUL.dkr under the derived key matches K().a()
        // according to lr.v.
        return lr.v(cipher.n(fUL.dkr), this.K().a());
    }

    protected virtual byte[] QULiFB(long objectNumber, long generation, bool addSalt)
    {
        byte[] keyData = this.M().Concat(fUL.U(objectNumber).Take(3)).Concat(fUL.U(generation).Take(2)).Concat(addSalt ? QUL.SaltMarker : System.Array.Empty<byte>()).ToArray();
        // For example, s() = 5 gives 10 bytes, while s() = 16 is capped at 16, the length of an
        // MD5 hash.
        int keyLength = System.Math.Min(this.K().s() + 3 + 2, 16);
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            keyData = md5.ComputeHash(keyData).Take(keyLength).ToArray();
            return keyData;
        }
    }

    protected override lUL fULiFs(byte[] password)
    {
        // When g() holds, the input is treated as an owner password and the recovered user
        // password is stored alongside it.
        return this.g() ? new lUL(QULiFv(password), password) : new lUL(password, null);
    }

    protected override byte[] fULiFT()
    {
        return QULiFc(this.I().c());
    }

    protected virtual byte[] QULiFc(byte[] password)
    {
        byte[] input = QULiFt(password);
        return QULiFn(input).Take(this.K().s()).ToArray();
    }

    protected virtual byte[] QULiFt(byte[] password)
    {
        byte[] permissions = fUL.U(this.K().A()).Take(4).ToArray();
        return password.Concat(this.K().Q()).Concat(permissions).Concat(this.Y()).ToArray();
    }

    protected virtual byte[] QULiFn(byte[] input)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            return md5.ComputeHash(input);
        }
    }

    protected override byte[] fULiFA(string password)
    {
        byte[] padded = new byte[32];
        // For example, a five-character password gets 27 bytes of fUL.dkr appended, and input
        // beyond 32 characters is dropped.
        byte[] bytes = fUL.V(password.Take(32));
        bytes.CopyTo(padded, 0);
        if (bytes.Length < 32)
        {
            fUL.dkr.Take(32 - bytes.Length).ToArray().CopyTo(padded, bytes.Length);
        }

        return padded;
    }
}
