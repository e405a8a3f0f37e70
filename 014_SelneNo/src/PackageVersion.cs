/*
 * Holds a version made of a number and a trailing letter. It can be built from a 3 to 4 character
 * string, from 3 bytes, or from the two values. Only those two fields take part in JSON
 * serialization, equality and hashing, so two instances with the same number and letter are equal
 * and hash alike. ToString gives a three-digit zero-padded number followed by the letter, and
 * ToBytes packs both through BinaryPacker.
 */
using Newtonsoft.Json;
using System;
using System.Text;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PackageVersion : ICloneable
{
    /// <summary>
    /// Layout of the byte form: the number fills bytes 0 and 1, and the letter is byte 2.
    /// </summary>
    private readonly int numberOffset = 0;
    [JsonProperty]
    private readonly ushort versionNumber;
    private readonly int numberLength = 3;
    private readonly int maxLength = 4;
    private readonly int letterOffset = 2;
    [JsonProperty]
    private readonly char versionLetter = ' ';

    public PackageVersion()
    {
    }

    public PackageVersion(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (value.Length < numberLength || value.Length > maxLength)
        {
            throw new ArgumentOutOfRangeException("value", "Version argument should be in range 3-4 chars long.");
        }

        // The first three characters give the number. The letter is taken only when that parse
        // succeeds and the text is 4 characters long, so "012b" gives 12 and 'b', while "12ab"
        // fails to parse and leaves 0 and ' '.
        if (ushort.TryParse(value.Substring(0, numberLength), out versionNumber) && value.Length == maxLength)
        {
            versionLetter = value[numberLength];
        }
    }

    public PackageVersion(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        if (data.Length != 3)
        {
            throw new ArgumentOutOfRangeException("data", "Version should contains " + 3.ToString() + " bytes.");
        }

        // BitConverter reads the two bytes in the machine's byte order.
        versionNumber = BitConverter.ToUInt16(data, numberOffset);
        // Byte 2 is decoded as ASCII, so a byte above 127 becomes '?'.
        versionLetter = Encoding.ASCII.GetString(data, letterOffset, 1)[0];
    }

    [JsonConstructor]
    public PackageVersion(ushort versionNumber, char versionLetter = ' ')
    {
        this.versionNumber = versionNumber;
        this.versionLetter = versionLetter;
    }

    public char GetVersionLetter()
    {
        return versionLetter;
    }

    public ushort GetVersionNumber()
    {
        return versionNumber;
    }

    /// <summary>
    /// Two null references count as equal, and a null never equals a non-null instance.
    /// </summary>
    public static bool operator ==(PackageVersion left, PackageVersion right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }

        if ((object)right == null)
        {
            return false;
        }

        return left.IsSameVersion(right);
    }

    public static bool operator !=(PackageVersion left, PackageVersion right)
    {
        return !(left == right);
    }

    public static byte[] EncodeBytes(ushort number, char letter)
    {
        object[] parts = new object[2];
        parts[0] = number;
        parts[1] = Encoding.ASCII.GetBytes(letter.ToString());
        return BinaryPacker.PackToBytes(parts);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is PackageVersion))
        {
            return false;
        }

        return IsSameVersion((PackageVersion)obj);
    }

    public bool IsSameVersion(PackageVersion other)
    {
        if (versionNumber != other.versionNumber)
        {
            return false;
        }

        return versionLetter == other.versionLetter;
    }

    public override int GetHashCode()
    {
        // Number and letter are mixed with fixed primes, so equal versions always give equal
        // hashes.
        int hash = 391;
        hash = (hash + versionNumber.GetHashCode()) * 23;
        return hash + versionLetter.GetHashCode();
    }

    public PackageVersion Duplicate()
    {
        return new PackageVersion(versionNumber, versionLetter);
    }

    public byte[] ToBytes()
    {
        return EncodeBytes(versionNumber, versionLetter);
    }

    public override string ToString()
    {
        string result = string.Empty;
        // The default version (0, ' ') prints as an empty string.
        if (versionNumber != 0 || versionLetter != ' ')
        {
            // 12 with 'b' prints "012b"; 12 with ' ' prints "012" because the trailing space is
            // trimmed, and a '\0' letter is trimmed the same way.
            result = string.Concat(versionNumber.ToString("000"), versionLetter.ToString()).TrimEnd(' ', '\0');
        }

        return result;
    }

    object ICloneable.Clone()
    {
        return Duplicate();
    }
}
