using System;
using SelneNo;

/// <summary>
///     Describes a class of object.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ClassIdentifier
{
    /// <summary>
    ///     The class identifier.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] private readonly byte[] classID;

    /// <summary>
    ///     Identifies if ClassID has no data or if it is zero-length.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] private bool isZeroLength = true;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ClassIdentifier" /> class.
    /// </summary>
    /// <param name="classID">The class identifier.</param>
    /// <exception cref="System.ArgumentNullException">Class identifier cannot be null.</exception>
    [Newtonsoft.Json.JsonConstructor]
    public ClassIdentifier(byte[] classID)
    {
        // Json.NET calls this constructor when deserializing, then assigns the stored
        // isZeroLength, which replaces the value computed below.
        if (classID == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312979275));
        }

        this.classID = classID;
        // A 4-byte identifier sets isZeroLength, so WriteTo writes four zero bytes in place of the
        // length.
        isZeroLength = this.classID.Length == 4;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ClassIdentifier" /> class.
    /// </summary>
    /// <param name="classID">The class identifier.</param>
    /// <param name="isZeroLength">If set to <c>true</c> is zero length.</param>
    /// <exception cref="System.ArgumentNullException">Class identifier cannot be null.</exception>
    public ClassIdentifier(byte[] classID, bool isZeroLength)
    {
        if (classID == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312979294));
        }

        this.classID = classID;
        this.isZeroLength = isZeroLength;
    }

    public ClassIdentifier(int classID)
    {
        // isZeroLength is not assigned here and keeps its initial value, true.
        this.classID = ByteOrderConverter.Int32ToBigEndianBytes(classID);
    }

    public ClassIdentifier(uint classID)
    {
        this.classID = ByteOrderConverter.UInt32ToBigEndianBytes(classID);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ClassIdentifier" /> class.
    /// </summary>
    /// <param name="classID">The class identifier.</param>
    /// <param name="isZeroLength">
    ///     If set to <c>true</c> string has zero length.
    /// </param>
    /// <exception cref="System.ArgumentNullException">Class identifier cannot be null</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Class identifier cannot be empty</exception>
    public ClassIdentifier(string classID, bool isZeroLength)
        : this(classID)
    {
        // The chained constructor runs first, so this overrides the flag it derived from the
        // length.
        this.isZeroLength = isZeroLength;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ClassIdentifier" /> class.
    /// </summary>
    /// <param name="classID">The class identifier.</param>
    /// <exception cref="System.ArgumentNullException">Class identifier cannot be null</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Class identifier cannot be empty</exception>
    public ClassIdentifier(string classID)
    {
        if (classID == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312979285));
        }
        if (classID.Length == 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312979304), StringDecoder.DecodeString(312979327));
        }
        // Uses the same encoding lookup as GetClassName.
        this.classID = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699)).GetBytes(classID);
        isZeroLength = this.classID.Length == 4;
    }

    /// <summary>
    ///     Gets the class identifier.
    /// </summary>
    /// <value>The class identifier.</value>
    public byte[] GetClassId()
    {
        return classID;
    }

    /// <summary>
    ///     Gets the class identifier string.
    /// </summary>
    /// <value>
    ///     The class identifier string.
    /// </value>
    public string GetClassName()
    {
        var size = classID.Length;
        // The name stops at the first zero byte, and the bytes after it are dropped. Example: a
        // zero at index 2 means only bytes 0 and 1 are decoded. Without a zero, the whole array is
        // decoded.
        for (var i = 0; i < classID.Length; i++)
        {
            if (classID[i] == 0)
            {
                size = i;
                break;
            }
        }

        return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699)).GetString(classID, 0, size);
    }

    /// <summary>
    ///     Gets the size.
    /// </summary>
    public int GetTotalLength()
    {
        const int size = 4;

        // 4 bytes for the length prefix plus the identifier bytes, matching what WriteTo writes.
        // Example: a 10-byte identifier gives 14.
        return size + classID.Length;
    }

    /// <summary>
    ///     Writes the class identifier to the data stream.
    /// </summary>
    /// <param name="dataStream">The data stream.</param>
    public void WriteTo(StreamContainer dataStream)
    {
        // The 4-byte prefix always comes before the identifier bytes. It is either four zero bytes
        // or the big-endian length.
        if (isZeroLength)
        {
            dataStream.Write(new byte[4]);
        }
        else
        {
            dataStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(classID.Length));
        }

        dataStream.Write(classID);
    }

    internal static ClassIdentifier CreateDefault()
    {
        return new ClassIdentifier(StringDecoder.DecodeString(312671224));
    }
}
