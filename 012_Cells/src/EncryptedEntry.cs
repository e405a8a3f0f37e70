/*
 * Wraps one named entry of a Package together with an optional EncryptionInfo. Decrypt, ReadRaw
 * and Encrypt each reread the entry bytes through Compressor.nqy. Their result therefore reflects
 * the package's current content and the cipher most recently set with SetCipher.
 */
using System.Linq;

internal sealed class EncryptedEntry
{
    internal EncryptedEntry(string elementName, EncryptionInfo ctx, Package reader)
    {
        this.name = elementName;
        this.cipher = ctx;
        this.package = reader;
    }

    internal string EntryName()
    {
        string result = this.name;
        return result;
    }

    internal EncryptionInfo Cipher()
    {
        EncryptionInfo result = this.cipher;
        return result;
    }

    internal void SetCipher(EncryptionInfo ctx)
    {
        this.cipher = ctx;
    }

    internal byte[] Decrypt(string pwd, bool isLtPwd)
    {
        // The bytes are read before the cipher check, so an entry without a cipher comes back
        // exactly as read and needs no password.
        byte[] array = Compressor.nqy(this.package, this.name, false);
        if (this.cipher == null)
        {
            return array;
        }
        // A null password is rejected only when a cipher is present.
        if (pwd == null)
        {
            throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187816150));
        }
        // isLtPwd is passed unchanged to DecryptWithFallback, and the decrypted bytes go through
        // ByteCodec3.biss before they are returned.
        return ByteCodec3.biss(this.cipher.DecryptWithFallback(array, pwd, isLtPwd));
    }

    internal byte[] ReadRaw()
    {
        byte[] result = Compressor.nqy(this.package, this.name, false);
        return result;
    }

    internal byte[] Encrypt(string pwd)
    {
        // The password is checked before the cipher, so a call that has neither reports
        // IncorrectPassword.
        if (pwd == null)
        {
            throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187928404));
        }
        if (this.cipher == null)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187928431));
        }
        byte[] array = Compressor.nqy(this.package, this.name, false);
        byte[] input;
        // For the one entry name looked up here, empty content is replaced by the fixed two-byte
        // input {3, 0} and skips bist. Every other entry goes through ByteCodec3.bist first.
        if (this.name == StringPool.Lookup(-187927690) && array.Length == 0)
        {
            input = new byte[]
            {
                3,
                0
            };
        }
        else
        {
            input = ByteCodec3.bist(array);
        }
        return this.cipher.Encrypt(input, pwd);
    }

    /// <summary>
    /// Name used to find the entry in the package; only the constructor sets it.
    /// </summary>
    private string name;

    /// <summary>
    /// When null, Decrypt treats the entry as unencrypted and Encrypt rejects it.
    /// </summary>
    private EncryptionInfo cipher;

    private Package package;
}
