using System;

internal sealed partial class KeyUsage : DerBitString
{
    /// <summary>
    /// Returns new object of this type from specified object
    /// </summary>
    /// <param name="objectValue">Object to create an object of this type from</param>
    /// <returns>Object of this type</returns>
    public static KeyUsage FromObject(object objectValue)
    {
        if (objectValue is KeyUsage)
        {
            return (KeyUsage)objectValue;
        }

        // A ScopeKey is unwrapped to its extension value and passed back in, so the result goes
        // through the same type checks.
        if (objectValue is ScopeKey)
        {
            return FromObject(ScopeKey.ParseExtension((ScopeKey)objectValue));
        }

        return new KeyUsage(GetInstance(objectValue));
    }

    /// <summary>
    /// Returns string representation of this DER value object
    /// </summary>
    /// <returns>String representation of this DER value object</returns>
    public override string ToString()
    {
        // A single byte prints as it is. Otherwise the second byte is the high byte, so {0x86,
        // 0x01} prints "KeyUsage: 0x186". Bytes past the second are not shown.
        byte[] bytes = GetBytes3();
        if (bytes.Length == 1)
        {
            string formattedBytes = (bytes[0] & 0xff).ToString("X");
            return "KeyUsage: 0x" + formattedBytes;
        }
        else
        {
            int extractedBytes = (bytes[1] & 0xff) << 8 | (bytes[0] & 0xff);
            string formattedBytes = extractedBytes.ToString("X");
            return "KeyUsage: 0x" + formattedBytes;
        }
    }
}
