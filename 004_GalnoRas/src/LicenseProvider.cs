/*
 * Derives three byte tables from a password combined with fixed rows of LookupTables3.bitTable,
 * then produces characters from those tables by position.
 */
using System;
using System.Text;

internal sealed class LicenseProvider : CipherBase
{
    #region Constructors

    internal LicenseProvider(string password) : base(password)
    {
        var passwordBytes = Encoding.ASCII.GetBytes(password);
        // Copy and reverse the passwordBytes
        var reversePasswordBytes = Encoding.ASCII.GetBytes(password);
        Array.Reverse(reversePasswordBytes, 0, reversePasswordBytes.Length);
        // The password must have at least as many ASCII characters as aess() has entries, because
        // each index reads both passwordBytes and its reversed copy.
        for (int i = 0; i < aess().Length; i++)
        {
            aess()[i] = (byte)(LookupTables3.bitTable[0, i] + (passwordBytes[i] / 2));
            aest()[i] = (byte)(LookupTables3.bitTable[1, i] | (reversePasswordBytes[i] / 3));
            aesu()[i] = (byte)(LookupTables3.bitTable[2, i] | (passwordBytes[i] / 4));
        }
    }
    #endregion

    #region Overriden Methods

    internal override char GetFirstChar(string text, int index)
    {
        return (char)(aess()[index] ^ text[index]);
    }

    internal override char GetSecondChar(string text, int index)
    {
        // Ignores the text, so the result depends only on the index.
        return (char)(aest()[index] | (LookupTables3.bitTable[1, index] - 15));
    }

    internal override char GetThirdChar(string text, int index)
    {
        char temp = '0';
        // Every third index multiplies; the others OR with a third of the table value, since
        // division binds before the OR.
        if (index % 3 == 0)
            temp = (char)(aesu()[index] * LookupTables3.bitTable[0, index] / 2);
        else
            temp = (char)(aesu()[index] | LookupTables3.bitTable[1, index] / 3);
        return temp;
    }

    internal override CipherBase CreateFrom(string password)
    {
        return new LicenseProvider(password);
    }
    #endregion
}
