/*
 * A resource holding pattern resources plus an integer key, which it returns as its second code.
 * Patterns are added or replaced by case-insensitive id, and CreateForDepth chooses the key from
 * the colour depth and appends one default pattern. WriteBody writes the default header, then each
 * pattern as a big-endian size prefix followed by its data. It then calls PadStream from the
 * position where pattern data began. GetThirdCode reports that prefixed size passed through
 * AlignTo4.
 */
using SelneNo;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn), TagAttribute]
internal sealed class PatternSet : ResourceBase
{
    [JsonProperty]
    private int key;
    /// <summary>
    /// Not a JSON field itself; it is serialized through the Patterns property.
    /// </summary>
    private PatternResource[] patterns;

    [JsonConstructor]
    public PatternSet()
    {
        key = 1348564084;
        Patterns = new PatternResource[0] { };
    }

    public PatternSet(int key, PatternResource[] patterns)
    {
        this.key = key;
        Patterns = patterns;
    }

    internal void AddOrReplacePattern(IPatternFill s)
    {
        if (Patterns == null)
        {
            Patterns = new PatternResource[0] { };
        }

        // The incoming id is lowercased and stripped of trailing NULs, then compared ignoring
        // case, so "AB\0" replaces an entry whose id is "ab".
        string patternId = s.PatternId.ToLowerInvariant().TrimEnd('\0');

        bool patternFound = false;
        for (int i = 0; i < Patterns.Length; i++)
        {
            PatternResource p = Patterns[i];
            if (string.Compare(patternId, p.GetPatternId(), true) == 0)
            {
                Patterns[i] = PatternResource.Create(s);
                patternFound = true;
                break;
            }
        }

        if (!patternFound)
        {
            // New ids are appended at the end by copying into a fresh array.
            var list = new List<PatternResource>(Patterns);
            list.Add(PatternResource.Create(s));
            Patterns = list.ToArray();
        }
    }

    [JsonProperty]
    public PatternResource[] Patterns
    {
        get
        {
            return patterns;
        }

        set
        {
            patterns = value;
        }
    }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return key;
    }

    public override int GetThirdCode()
    {
        return PaddingHelper.AlignTo4(GetPatternsSize());
    }

    public override int GetFourthCode()
    {
        return 4;
    }

    public override void WriteBody(StreamContainer s, int version)
    {
        WriteDefaultHeader(s);
        long pos = s.Position;
        foreach (PatternResource p in Patterns)
        {
            s.Write(ByteOrderConverter.Int32ToBigEndianBytes(p.GetDataSize()));
            p.Write(s);
        }

        PaddingHelper.PadStream(s, pos);
    }

    internal static PatternSet CreateForDepth(int colorDepth)
    {
        int key = 1348564084;
        // Depths other than 32 or 16 keep the key that the parameterless constructor also uses.
        if (colorDepth == 32)
        {
            key = 1348564019;
        }
        else if (colorDepth == 16)
        {
            key = 1348564018;
        }

        var hdr = new PatternSet(
            key,
            new PatternResource[0]);

        AppendDefaultPattern(hdr);

        return hdr;
    }

    internal static void AppendDefaultPattern(PatternSet h)
    {
        PatternResource p = PatternResource.Create(null);

        var list = h.Patterns != null ? new List<PatternResource>(h.Patterns) : new List<PatternResource>();

        list.Add(p);

        h.Patterns = list.ToArray();
    }

    private int GetPatternsSize()
    {
        int size = 0;

        foreach (PatternResource p in Patterns)
        {
            // Each pattern counts its data plus the 4-byte size prefix WriteBody emits, so
            // patterns of 10 and 6 bytes total 24.
            size += 4 + p.GetDataSize();
        }

        return size;
    }
}
