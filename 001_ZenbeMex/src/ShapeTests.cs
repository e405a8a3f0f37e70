/// <summary>
/// Static checks on a format's text flags, plus one read of bytes. Each Has method takes the
/// format's text format and tests it one step behind its name. HasPrimaryFlag asks HasAnyFlag,
/// HasSecondaryFlag tests FirstFlag through MatchesPrimaryFlag, and so on, up to HasQuinaryFlag
/// testing FourthFlag. DecryptPayload asks the fill format's reader for length bytes at the
/// format's offset, passing a name looked up in StringTable2.
/// </summary>
internal abstract class ShapeTests
{
    protected ShapeTests()
    {
    }

    public static bool HasPrimaryFlag(FormatProxy format)
    {
        return format.GetTextFormat().HasAnyFlag();
    }

    public static bool MatchesPrimaryFlag(EffectFormat effect)
    {
        return EffectFormat.FirstFlag.Matches(effect.GetFlags());
    }

    public static bool HasSecondaryFlag(FormatProxy format)
    {
        return MatchesPrimaryFlag(format.GetTextFormat());
    }

    public static bool MatchesSecondaryFlag(EffectFormat effect)
    {
        return EffectFormat.SecondFlag.Matches(effect.GetFlags());
    }

    public static bool HasTertiaryFlag(FormatProxy format)
    {
        return MatchesSecondaryFlag(format.GetTextFormat());
    }

    public static bool MatchesTertiaryFlag(EffectFormat effect)
    {
        return EffectFormat.ThirdFlag.Matches(effect.GetFlags());
    }

    public static bool HasQuaternaryFlag(FormatProxy format)
    {
        return MatchesTertiaryFlag(format.GetTextFormat());
    }

    public static bool MatchesQuaternaryFlag(EffectFormat effect)
    {
        return EffectFormat.FourthFlag.Matches(effect.GetFlags());
    }

    public static bool HasQuinaryFlag(FormatProxy format)
    {
        return MatchesQuaternaryFlag(format.GetTextFormat());
    }

    public static byte[] DecryptPayload(FormatProxy format, int length)
    {
        BodyBlock fillFormat = format.GetFillFormat();
        IByteReader reader = fillFormat.GetReader();
        int offset = fillFormat.GetOffset();
        // The prefix comes first and the suffix second in the joined array.
        byte[] data = ByteArrayHelper.Concat(fillFormat.GetPrefix(), fillFormat.GetSuffix());
        return reader.ReadNamed(offset, StringTable2.Lookup(-2077821173), data, length).ReadAll();
    }
}
