/*
 * Base class for resources identified by integer codes and written as big-endian binary. The
 * second code is checked against two fixed key sets, primary and alternate. The result is cached
 * in resourceSpecificity the first time IsResolved or IsResolvedOrAlternate runs, and
 * GetHeaderSize uses it to choose 12 or 16 bytes for version 2. WriteHeaderWithFlag writes a tag,
 * the second code and the third code, the last as 4 or 8 bytes. Only the specificity and Header
 * are serialized to JSON, because the class opts in member by member.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal abstract partial class ResourceBase
{
    /// <summary>
    /// The keys of the primary resources.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, byte> primaryIds;

    /// <summary>
    /// The keys of the alternate resources.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, byte> alternateIds;

    /// <summary>
    /// The resource specificity.
    /// </summary>
    [JsonProperty]
    private Specificity resourceSpecificity;

    /// <summary>
    /// The header.
    /// </summary>
    private PsdHeader header;

    public abstract int GetFirstCode();

    public abstract int GetSecondCode();

    public abstract int GetThirdCode();

    public abstract int GetFourthCode();

    public abstract void WriteBody(SelneNo.StreamContainer stream, int version);

    /// <summary>
    /// The dictionaries act as sets, since only their keys are read, and Add throws if a key is
    /// repeated.
    /// </summary>
    static ResourceBase()
    {
        System.Collections.Generic.Dictionary<int, byte> dictionary1 = new System.Collections.Generic.Dictionary<int, byte>();
        dictionary1.Add(1280144235, 0);
        dictionary1.Add(1282552118, 0);
        dictionary1.Add(1282552626, 0);
        dictionary1.Add(1281456498, 0);
        dictionary1.Add(1299460406, 0);
        dictionary1.Add(1299460914, 0);
        dictionary1.Add(1299477102, 0);
        dictionary1.Add(1097625704, 0);
        dictionary1.Add(1179480939, 0);
        dictionary1.Add(1819175730, 0);
        dictionary1.Add(1178954084, 0);
        dictionary1.Add(1180199268, 0);
        dictionary1.Add(1350062916, 0);
        dictionary1.Add(1667853926, 0);
        primaryIds = dictionary1;

        System.Collections.Generic.Dictionary<int, byte> dictionary2 = new System.Collections.Generic.Dictionary<int, byte>();
        dictionary2.Add(1819175749, 0);
        alternateIds = dictionary2;
    }

    /// <summary>
    /// Classification runs only while the state is still Undefined. Later changes to the second
    /// code are not seen, and a value restored from JSON is used as it stands.
    /// </summary>
    internal bool IsResolved()
    {
        if (resourceSpecificity == Specificity.Undefined)
        {
            ResolveSpecificity(this.GetSecondCode());
        }
        return resourceSpecificity == Specificity.Primary;
    }

    /// <summary>
    /// Uses the same lazy classification, but also returns true for alternate keys, not only
    /// primary ones.
    /// </summary>
    internal bool IsResolvedOrAlternate()
    {
        if (resourceSpecificity == Specificity.Undefined)
        {
            ResolveSpecificity(this.GetSecondCode());
        }
        return resourceSpecificity == Specificity.Primary || resourceSpecificity == Specificity.Alternate;
    }

    [JsonProperty]
    internal PsdHeader Header
    {
        get
        {
            return this.header;
        }

        set
        {
            this.header = value;
        }
    }

    /// <summary>
    /// Renders the type name with the first and second codes, each shown both as text decoded from
    /// its big-endian bytes and as a formatted number. It then adds the third code and joins
    /// everything with fixed separators.
    /// </summary>
    public override string ToString()
    {
        byte[] firstCodeBytes = ByteOrderConverter.Int32ToBigEndianBytes(GetFirstCode());
        byte[] secondCodeBytes = ByteOrderConverter.Int32ToBigEndianBytes(GetSecondCode());

        string firstCodeText = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699)).GetString(firstCodeBytes, 0, firstCodeBytes.Length);
        string secondCodeText = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699)).GetString(secondCodeBytes, 0, secondCodeBytes.Length);

        string[] parts = new string[11];
        parts[0] = GetType().Name;
        parts[1] = StringDecoder.DecodeString(312978421);
        parts[2] = firstCodeText;
        parts[3] = StringDecoder.DecodeString(312978305);
        parts[4] = GetFirstCode().ToString(StringDecoder.DecodeString(312641105));
        parts[5] = StringDecoder.DecodeString(312978324);
        parts[6] = secondCodeText;
        parts[7] = StringDecoder.DecodeString(312978305);
        parts[8] = GetSecondCode().ToString(StringDecoder.DecodeString(312641105));
        parts[9] = StringDecoder.DecodeString(312978345);
        parts[10] = GetThirdCode().ToString(StringDecoder.DecodeString(312641105));
        return string.Concat(parts);
    }

    /// <summary>
    /// Static lookup that reads no instance state.
    /// </summary>
    internal static bool IsPrimaryId(int uid)
    {
        return primaryIds.ContainsKey(uid);
    }

    /// <summary>
    /// 12 bytes match a 4-byte tag, a 4-byte second code and a 4-byte value; 16 bytes match the
    /// 8-byte value form, used only for version 2 with a primary or alternate code, and any other
    /// version gives 12.
    /// </summary>
    internal int GetHeaderSize(int version)
    {
        if (version == 2 && IsResolvedOrAlternate())
        {
            return 16;
        }

        return 12;
    }

    /// <summary>
    /// A code found in neither set becomes Other, which also ends further lazy resolution.
    /// </summary>
    internal void ResolveSpecificity(int _uid)
    {
        resourceSpecificity = IsPrimaryId(_uid) ? Specificity.Primary : (alternateIds.ContainsKey(_uid) ? Specificity.Alternate : Specificity.Other);
    }

    /// <summary>
    /// The 8-byte value form is chosen only for this one tag value, whatever the version.
    /// </summary>
    internal void WriteHeader(SelneNo.StreamContainer _stream, int _tag)
    {
        WriteHeaderWithFlag(_stream, _tag, _tag == 943863348);
    }

    /// <summary>
    /// Writes the header data to the specified stream
    /// </summary>
    /// <param name="_stream">The stream.</param>
    /// <param name="_tag">The tag.</param>
    /// <param name="_writeValueLengthEx">if set to <c>true</c> then writes the length as 8 bytes, otherwise as 4 bytes.</param>
    /// <exception cref="ArgumentNullException">stream</exception>
    internal void WriteHeaderWithFlag(SelneNo.StreamContainer _stream, int _tag, bool _writeValueLengthEx)
    {
        if (_stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312978356));
        }

        var tagBytes = ByteOrderConverter.Int32ToBigEndianBytes(_tag);
        var uidBytes = ByteOrderConverter.Int32ToBigEndianBytes(this.GetSecondCode());
        // For the 8-byte form, the third code is widened from int to long, so a negative value is
        // sign-extended.
        var valueBytes = _writeValueLengthEx ? ByteOrderConverter.Int64ToBigEndianBytes(GetThirdCode()) : ByteOrderConverter.Int32ToBigEndianBytes(GetThirdCode());

        _stream.Write(tagBytes);
        _stream.Write(uidBytes);
        _stream.Write(valueBytes);
    }

    /// <summary>
    /// Uses the first code as the tag.
    /// </summary>
    protected void WriteDefaultHeader(SelneNo.StreamContainer stream)
    {
        WriteHeader(stream, this.GetFirstCode());
    }
}
