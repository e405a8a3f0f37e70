/*
 * Scrambles the first 32 bytes of embedded font data, or fewer if the data is shorter, by XOR with
 * a GUID derived from the data. It writes those bytes followed by the untouched remainder. It
 * returns the GUID as an uppercase string so that ApplyKey can later undo the XOR.
 */
using System;
using System.IO;
using System.Security.Cryptography;

internal static class HeaderScrambler
{
    private const int HeaderSize = 32;

    internal static string WriteScrambled(EmbeddedFontData dataSource, Stream target)
    {
        byte[] source = dataSource.GetData();
        if (source == null)
            throw new ArgumentNullException(StringTable.GetString(1247571253));
        byte[] buffer = new byte[Math.Min(source.Length, HeaderSize)];
        Array.Copy(source, buffer, buffer.Length);

        Guid salt = GuidFactory.Create(source);
        XorWithGuid(buffer, salt);
        target.Write(buffer, 0, buffer.Length);
        target.Write(source, buffer.Length, dataSource.GetData().Length - buffer.Length);

        return salt.ToString(StringTable.GetString(1247024545)).ToUpper();
    }

    internal static void ApplyKey(byte[] source, string salt)
    {
        if (source == null)
            throw new ArgumentNullException(StringTable.GetString(1247571238));
        Guid guidSalt = new Guid(salt);
        // XOR is its own inverse, so passing the same GUID string restores the scrambled header
        // bytes.
        XorWithGuid(source, guidSalt);
    }

    static private void XorWithGuid(byte[] source, Guid salt)
    {
        // GUID bytes are applied from last to first, and dataIndex keeps running across both
        // passes, so a 16-byte GUID covers bytes 0-15 in the first pass and 16-31 in the second;
        // shorter input stops early.
        int dataIndex = 0;
        // According http://msdn.microsoft.com/en-us/library/dd905229.aspx 
        // apply xor two times
        for (int i = 0; i < 2; i++) 
        {
            byte[] guidBytes = ArrayHelper.ToByteArray(salt);
            for(int index = guidBytes.Length - 1; index >= 0 && dataIndex < source.Length; index--)
            {
                source[dataIndex++] ^= guidBytes[index];
            }
        }
    }
}
