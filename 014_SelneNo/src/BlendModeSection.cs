/*
 * Holds a section type, a blend mode key and an optional subtype. Its members are serialised to
 * JSON only where they opt in, and the section is written as a big-endian binary body. WriteBody
 * always writes the section type after the default header. When the key is non-zero it then writes
 * the marker that GetFirstCode also returns, followed by the key, and then the subtype unless that
 * is the -1 sentinel. GetThirdCode follows the same branches to give the body length of 4, 12 or
 * 16 bytes, so the two methods must change together.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class BlendModeSection : ResourceBase
{
    [JsonProperty] private BlendModeKind blendModeKey;
    /// <summary>
    /// This field is not serialised directly; it reaches JSON through the SectionType property.
    /// </summary>
    private SectionType sectionType;

    /// <summary>
    /// A value of -1 means no subtype is set, and it makes both WriteBody and GetThirdCode skip the
    /// last 4 bytes.
    /// </summary>
    [JsonProperty] private BlockFlag subtype = (BlockFlag)(-1);

    [JsonConstructor]
    public BlendModeSection()
    {
    }

    internal BlendModeSection(SectionType sectionType, BlockFlag subtype)
    {
        SectionType = sectionType;
        SetSubtype(subtype);
    }

    public BlendModeKind GetBlendModeKey()
    {
        return blendModeKey;
    }

    public void SetBlendModeKey(BlendModeKind value)
    {
        blendModeKey = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSecondCode()
    {
        return 1819501428;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetThirdCode()
    {
        var length = 4;
        // The uint cast makes any non-zero key count as set, negative values included.
        if ((uint)blendModeKey > 0)
        {
            length += 8;
            if (subtype != (BlockFlag)(-1))
            {
                length += 4;
            }
        }

        return length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFourthCode()
    {
        return 0;
    }

    [JsonProperty]
    public SectionType SectionType
    {
        get => sectionType;
        set => sectionType = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFirstCode()
    {
        return 943868237;
    }

    public BlockFlag GetSubtype()
    {
        return subtype;
    }

    public void SetSubtype(BlockFlag value)
    {
        subtype = value;
    }

    public override void WriteBody(StreamContainer stream, int version)
    {
        WriteDefaultHeader(stream);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)SectionType));
        if ((uint)blendModeKey > 0)
        {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(943868237));
            stream.Write(ByteOrderConverter.UInt32ToBigEndianBytes((uint)GetBlendModeKey()));
            if (subtype != (BlockFlag)(-1))
            {
                stream.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)subtype));
            }
        }
    }
}
