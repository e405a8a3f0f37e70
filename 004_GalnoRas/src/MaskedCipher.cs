using System;
using System.Text;

/// <summary>
/// Builds three masks by ANDing the password bytes (forward, reversed, forward) with rows 0, 1 and
/// 2 of bitTable.
/// </summary>
internal sealed class MaskedCipher : CipherBase
{
    internal MaskedCipher(string password) : base(password)
    {
        // Encoding.ASCII turns each non-ASCII character into '?'.
        var passwordBytes = Encoding.ASCII.GetBytes(password);
        var reversedBytes = Encoding.ASCII.GetBytes(password);
        Array.Reverse(reversedBytes, 0, reversedBytes.Length);
        // Indexes the password bytes up to the mask length, so a shorter password throws
        // IndexOutOfRangeException.
        for (var i = 0; i < aess().Length; i++)
        {
            aess()[i] = (byte)(LookupTables3.bitTable[0, i] & passwordBytes[i]);
            aest()[i] = (byte)(LookupTables3.bitTable[1, i] & reversedBytes[i]);
            aesu()[i] = (byte)(LookupTables3.bitTable[2, i] & passwordBytes[i]);
        }
    }
    /// <summary>
    /// Perform encryption/decryption of first part of hash
    /// </summary>
    /// <param name="pass">Decrypted/Encrypted pass</param>
    /// <param name="i">Shift</param>
    internal override char GetFirstChar(string pass, int i) =>
        (char)(aess()[i] ^ pass[i]);
    /// <summary>
    /// Perform encryption/decryption of second part of hash
    /// </summary>
    /// <param name="pass">Decrypted/Encrypted pass</param>
    /// <param name="i">Shift</param>
    internal override char GetSecondChar(string pass, int i) =>
        (char)(byte)(aest()[i] | LookupTables3.bitTable[1, i]);
    /// <summary>
    /// Perform encryption/decryption of third part of hash
    /// </summary>
    /// <param name="pass">Decrypted/Encrypted pass</param>
    /// <param name="i">Shift</param>
    internal override char GetThirdChar(string pass, int i)
    {
        char result = '0';
        // Indexes 0, 3, 6 and so on use row 0 of bitTable; all other indexes use row 1.
        if (i % 3 == 0) result = (char)(aesu()[i] | LookupTables3.bitTable[0, i]);
        else result = (char)(aesu()[i] | LookupTables3.bitTable[1, i]);
        return result;
    }

    /// <summary>
    /// Return instance of encrypter
    /// </summary>
    /// <param name="pass">Input pass (encrypted or decrypted)</param>
    internal override CipherBase CreateFrom(string pass) => new MaskedCipher(pass);
}
