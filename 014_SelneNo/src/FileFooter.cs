using System;
using Newtonsoft.Json;

/// <summary>
/// File footer structure
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class FileFooter : ICloneable
{
    private readonly int headerLength;
    /// <summary>
    /// Serialization is opt-in. Only fields marked JsonProperty are written: the three strings and
    /// the two offsets. The length fields and locks are not written.
    /// </summary>
    [JsonProperty]
    private FixedLengthString signature = FixedLengthString.SixteenCharField;
    [JsonProperty]
    private FixedLengthString reservedCharacter = FixedLengthString.SingleCharacter;
    [JsonProperty]
    private FixedLengthString zeroStringTerminator = FixedLengthString.TerminatorOnly;

    private readonly int signatureLength = 4;

    private readonly int reservedLength = 8;

    private readonly int versionFieldLength = 24;

    private readonly int startOfFirstIfdOffsetFieldLength = 25;

    /// <summary>
    /// SetSignature passes this value, 16, as the signature's fixed length.
    /// </summary>
    private readonly int byteOrderMarkFieldLength = 16;

    /// <summary>
    /// The private _signature field lock object
    /// </summary>
    private readonly object signatureLock = new object();

    /// <summary>
    /// The private _zeroStringTerminator field lock object
    /// </summary>
    private readonly object zeroStringTerminatorLock = new object();

    /// <summary>
    /// The private _reservedCharacter field lock object
    /// </summary>
    private readonly object reservedCharacterLock = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="FileFooter"/> class.
    /// </summary>
    [JsonConstructor]
    public FileFooter()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileFooter"/> class.
    /// </summary>
    /// <param name="extensionAreaOffset">The extension area offset.</param>
    /// <param name="developerDirectoryOffset">The developer directory offset.</param>
    /// <param name="signatureCtor">The signature constructor.</param>
    /// <param name="reservedCharacterCtor">The reserved character constructor.</param>
    /// <param name="zeroStringTerminatorCtor">The zero string rerminator constructor.</param>
    public FileFooter(uint extensionAreaOffset, uint developerDirectoryOffset, string signatureCtor, string reservedCharacterCtor, string zeroStringTerminatorCtor)
    {
        // The offsets are stored directly. The strings go through the setters, so each one gets
        // its fixed length and padding.
        this.extensionAreaOffset = extensionAreaOffset;
        this.developerDirectoryOffset = developerDirectoryOffset;

        this.SetSignature(signatureCtor);
        this.SetReservedCharacter(reservedCharacterCtor);
        this.SetZeroStringTerminator(zeroStringTerminatorCtor);
    }

    /// <summary>
    /// Gets the zero string terminator.
    /// </summary>
    /// <returns>The zero string terminator.</returns>
    public string GetZeroStringTerminator()
    {
        // Each string field has its own lock. The offsets are read and written without one.
        lock (this.zeroStringTerminatorLock)
        {
            if (this.zeroStringTerminator == null)
            {
                return null;
            }

            return this.zeroStringTerminator.ToString();
        }
    }

    /// <summary>
    /// Sets the zero string terminator.
    /// </summary>
    /// <param name="value">The zero string terminator.</param>
    public void SetZeroStringTerminator(string value)
    {
        lock (this.zeroStringTerminatorLock)
        {
            if (value == null)
            {
                // A null value stores a FixedLengthString(false), so the setters never leave the
                // field null.
                this.zeroStringTerminator = new FixedLengthString(false);
                return;
            }

            // The terminator is fixed at one character, padded with '\0'.
            this.zeroStringTerminator = new FixedLengthString(value, 1, false, '\0');
        }
    }

    /// <summary>
    /// Gets the developer directory offset.
    /// </summary>
    [JsonProperty]
    private uint developerDirectoryOffset;

    /// <summary>
    /// Gets the developer directory offset
    /// </summary>
    /// <returns>Developer directory offset</returns>
    public uint GetDeveloperDirectoryOffset()
    {
        return this.developerDirectoryOffset;
    }

    /// <summary>
    /// Sets the developer directory offset
    /// </summary>
    /// <param name="developerDirectoryOffset">
    /// Developer directory offset
    /// </param>
    public void SetDeveloperDirectoryOffset(uint developerDirectoryOffset)
    {
        this.developerDirectoryOffset = developerDirectoryOffset;
    }

    /// <summary>
    /// The extension area offset.
    /// </summary>
    [JsonProperty]
    private uint extensionAreaOffset;

    /// <summary>
    /// Gets the extension area offset.
    /// </summary>
    /// <returns>Extension area offset</returns>
    public uint GetExtensionAreaOffset()
    {
        return this.extensionAreaOffset;
    }

    /// <summary>
    /// Sets the extension area offset
    /// </summary>
    /// <param name="extensionAreaOffset">Extension area offset</param>
    public void SetExtensionAreaOffset(uint extensionAreaOffset)
    {
        this.extensionAreaOffset = extensionAreaOffset;
    }

    /// <summary>
    /// Returns a value indicating whether the signature is valid.
    /// </summary>
    /// <returns>
    /// Returns <c>true</c> if the signature is valid; otherwise, returns <c>false</c>.
    /// </returns>
    public bool HasValidSignature()
    {
        // Compares with the default SixteenCharField using FixedLengthString's == operator.
        return this.signature == FixedLengthString.SixteenCharField;
    }

    /// <summary>
    /// Gets the reserved character.
    /// </summary>
    /// <returns>The reserved character.</returns>
    public string GetReservedCharacter()
    {
        lock (this.reservedCharacterLock)
        {
            if (this.reservedCharacter == null)
            {
                return null;
            }

            return this.reservedCharacter.ToString();
        }
    }

    /// <summary>
    /// Sets the reserved character.
    /// </summary>
    /// <param name="value">The reserved character.</param>
    public void SetReservedCharacter(string value)
    {
        lock (this.reservedCharacterLock)
        {
            if (value == null)
            {
                this.reservedCharacter = new FixedLengthString(false);
                return;
            }

            // The reserved character is fixed at one character, padded with '\0'.
            this.reservedCharacter = new FixedLengthString(value, 1, false, '\0');
        }
    }

    /// <summary>
    /// Gets the signature.
    /// </summary>
    /// <returns>The signature.</returns>
    public string GetSignature()
    {
        lock (this.signatureLock)
        {
            if (this.signature == null)
            {
                return null;
            }

            return this.signature.ToString();
        }
    }

    /// <summary>
    /// Sets the signature.
    /// </summary>
    /// <param name="value">The signature.</param>
    public void SetSignature(string value)
    {
        lock (this.signatureLock)
        {
            if (value == null)
            {
                this.signature = new FixedLengthString(false);
                return;
            }

            // The signature is fixed at byteOrderMarkFieldLength (16) characters, padded with
            // '\0'.
            this.signature = new FixedLengthString(value, this.byteOrderMarkFieldLength, false, '\0');
        }
    }

    /// <summary>
    /// Equals operator.
    /// </summary>
    /// <param name="value1">The value1.</param>
    /// <param name="value2">The value2.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(FileFooter value1, FileFooter value2)
    {
        // Casting to object forces reference null checks, so this operator is not re-entered. Two
        // null footers are equal; a null and a non-null footer are not.
        if ((object)value1 == null)
        {
            return (object)value2 == null;
        }

        if ((object)value2 == null)
        {
            return false;
        }

        return value1.IsEqualTo(value2);
    }

    /// <summary>
    /// Not equals operator.
    /// </summary>
    /// <param name="value1">The value1.</param>
    /// <param name="value2">The value2.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(FileFooter value1, FileFooter value2)
    {
        return !(value1 == value2);
    }

    /// <summary>
    /// Equalses the specified object.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns>
    /// The result of the checking.
    /// </returns>
    public override bool Equals(object obj)
    {
        // A null obj fails the type test, so the method returns false.
        if (obj is FileFooter)
        {
            return this.IsEqualTo((FileFooter)obj);
        }

        return false;
    }

    /// <summary>
    /// Equalses the specified other object.
    /// </summary>
    /// <param name="otherObj">The other object.</param>
    /// <returns>
    /// The result of the checking.
    /// </returns>
    public bool IsEqualTo(FileFooter otherObj)
    {
        // otherObj must not be null. Offsets are compared first. The strings are then compared
        // through their ToString forms using ordinal string equality.
        if (this.extensionAreaOffset != otherObj.extensionAreaOffset ||
            this.developerDirectoryOffset != otherObj.developerDirectoryOffset)
        {
            return false;
        }

        return this.GetSignature() == otherObj.GetSignature() &&
               this.GetReservedCharacter() == otherObj.GetReservedCharacter() &&
               this.GetZeroStringTerminator() == otherObj.GetZeroStringTerminator();
    }

    /// <summary>
    /// Gets the hash code.
    /// </summary>
    /// <returns>
    /// The hash code.
    /// </returns>
    public override int GetHashCode()
    {
        // Uses 17/23 combining, and overflow wraps in the default unchecked context. Null string
        // fields are skipped and add nothing to the hash.
        int hash = 17;
        hash = (hash * 23) + this.extensionAreaOffset.GetHashCode();
        hash = (hash * 23) + this.developerDirectoryOffset.GetHashCode();
        lock (this.signatureLock)
        {
            if (this.signature != null)
            {
                hash = (hash * 23) + this.signature.GetHashCode();
            }
        }

        lock (this.reservedCharacterLock)
        {
            if (this.reservedCharacter != null)
            {
                hash = (hash * 23) + this.reservedCharacter.GetHashCode();
            }
        }

        lock (this.zeroStringTerminatorLock)
        {
            if (this.zeroStringTerminator != null)
            {
                hash = (hash * 23) + this.zeroStringTerminator.GetHashCode();
            }
        }

        return hash;
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The clone of the object.</returns>
    public FileFooter Duplicate()
    {
        char[] newSignature = null;
        // The getters take the same lock again. Monitor locks are reentrant, so this does not
        // deadlock.
        lock (this.signatureLock)
        {
            if (this.GetSignature() != null)
            {
                newSignature = this.GetSignature().ToCharArray();
            }
        }

        char[] newReservedCharacter = null;
        lock (this.reservedCharacterLock)
        {
            if (this.GetReservedCharacter() != null)
            {
                newReservedCharacter = this.GetReservedCharacter().ToCharArray();
            }
        }

        char[] newZeroStringTerminator = null;
        lock (this.zeroStringTerminatorLock)
        {
            if (this.GetZeroStringTerminator() != null)
            {
                newZeroStringTerminator = this.GetZeroStringTerminator().ToCharArray();
            }
        }

        // The constructor rebuilds each string through its setter, which reapplies lengths and
        // padding. A null array makes new string return an empty string.
        return new FileFooter(
                              this.extensionAreaOffset,
                              this.developerDirectoryOffset,
                              new string(newSignature),
                              new string(newReservedCharacter),
                              new string(newZeroStringTerminator));
    }

    /// <summary>
    /// Get Byte[] from Object
    /// </summary>
    /// <returns>Byte array</returns>
    public byte[] ToByteArray()
    {
        byte[] signature = null;
        lock (this.signatureLock)
        {
            if (this.signature != null)
            {
                signature = this.signature.ToBytes();
            }
        }

        byte[] reservedCharacter = null;
        lock (this.reservedCharacterLock)
        {
            if (this.reservedCharacter != null)
            {
                reservedCharacter = this.reservedCharacter.ToBytes();
            }
        }

        byte[] zeroStringTerminator = null;
        lock (this.zeroStringTerminatorLock)
        {
            if (this.zeroStringTerminator != null)
            {
                zeroStringTerminator = this.zeroStringTerminator.ToBytes();
            }
        }

        // The field order here fixes the byte layout: extension offset, developer directory
        // offset, signature, reserved character, terminator. A null string field is passed as a
        // null entry.
        return BinaryPacker.PackToBytes(new object[]
                   {
                       this.extensionAreaOffset,
                       this.developerDirectoryOffset,
                       signature,
                       reservedCharacter,
                       zeroStringTerminator
                   });
    }

    /// <summary>
    /// Clone the object
    /// </summary>
    /// <returns>Cloned object</returns>
    object ICloneable.Clone()
    {
        // Returns the same result as Duplicate.
        return this.Duplicate();
    }
}
