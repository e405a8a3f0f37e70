/*
 * Holds several separate internal helpers that share no state. ParserBase matches a string against
 * one regex and builds a NumberFormatRule from its named groups, and subclasses can change how the
 * number and its style are read. ResolverBase routes each binding by its ServiceKind to one
 * abstract handler per kind. BlockHash produces a SHA-512/t digest truncated to a chosen bit
 * length, and SectionReader collects Section3 entries from a JsonReader. ShadingWriter writes fill
 * attributes for a shading value, and TextJoiner rebuilds a string from its segments.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
internal abstract class ParserBase
{
    /// <summary>
    /// Built once in the constructor from the subclass's pattern, then reused for every
    /// ParseNumbering call.
    /// </summary>
    private readonly Regex regex;
    protected ParserBase(string pattern)
    {
        regex = new Regex(pattern);
    }

    /// <summary>
    /// Returns null when the group named by StringTable.cgza(1246923766) is empty or whitespace.
    /// That includes a failed match or a pattern without that group, since both give an empty
    /// Value. Otherwise that one group supplies both the start value and the number style.
    /// </summary>
    internal NumberFormatRule ParseNumbering(string str)
    {
        NumberFormatRule autoNumListLevel = null;
        var groups = regex.Match(str).Groups;
        if (!string.IsNullOrWhiteSpace(groups[StringTable.cgza(1246923766)].Value))
        {
            NumberFormatRule autoNumListLevel2 = new NumberFormatRule();
            autoNumListLevel2.SetPrefix(groups[StringTable.cgza(1247148166)].Value);
            // The default int.Parse throws FormatException for non-digits and OverflowException
            // beyond the int range. A subclass overrides ParseNumber when the group can hold other
            // forms.
            autoNumListLevel2.SetStartValue(ParseNumber(groups[StringTable.cgza(1246923766)].Value));
            autoNumListLevel2.acqm(GetNumberStyle(groups[StringTable.cgza(1246923766)].Value));
            autoNumListLevel2.SetSuffix(groups[StringTable.cgza(1246955435)].Value);
            autoNumListLevel = autoNumListLevel2;
        }
        return autoNumListLevel;
    }

    protected virtual int ParseNumber(string startNumberAttribute)
    {
        return int.Parse(startNumberAttribute);
    }
    /// <summary>
    /// Kept in step with ParseNumber. The base class reads only plain digits, so Arabic is the only
    /// style it reports.
    /// </summary>
    protected virtual ZenbeMex.NumberStyle GetNumberStyle(string startNumberAttribute)
    {
        return ZenbeMex.NumberStyle.Arabic;
    }
}
internal abstract class ResolverBase<T0, T1>
{
    private readonly StackGuard stackGuard;
    protected ResolverBase()
    {
        stackGuard = new StackGuard();
    }

    /// <summary>
    /// The kind returned by CreateAccessor picks the cast and the handler. A component whose actual
    /// type does not match its reported kind throws InvalidCastException, and an unknown kind
    /// throws NotSupportedException naming the component's type.
    /// </summary>
    protected virtual T1 Dispatch(BindingSource2 component, T0 context)
    {
        switch (component.CreateAccessor())
        {
        case ServiceKind.Factory:
        {
            return ForFactory((FactoryRegistration)component, context);
        }
        case ServiceKind.IEnumerable:
        {
            return ForEnumerable((EnumerableResolver)component, context);
        }
        case ServiceKind.Constructor:
        {
            return ForConstructor((ConstructorResolver)component, context);
        }
        case ServiceKind.Constant:
        {
            return ForConstant((TypedConstant)component, context);
        }
        case ServiceKind.ServiceProvider:
        {
            return ForServiceProvider((ServiceProviderResolver)component, context);
        }
        default:
        {
            throw new NotSupportedException(ErrorMessages2.bqas(ErrorMessages2.bqbl(), component.GetType()));
        }
        }
    }

    /// <summary>
    /// Resolve, ResolveChild, ResolveInner and ResolveScoped all go straight to Dispatch by
    /// default. A subclass overrides one of them to change behavior on just that path.
    /// </summary>
    protected virtual T1 Resolve(BindingSource2 component, T0 context)
    {
        return Dispatch(component, context);
    }

    protected virtual T1 ResolveChild(BindingSource2 component, T0 context)
    {
        return Dispatch(component, context);
    }

    protected virtual T1 ResolveInner(BindingSource2 component, T0 context)
    {
        return Dispatch(component, context);
    }

    protected virtual T1 ResolveScoped(BindingSource2 component, T0 context)
    {
        return Dispatch(component, context);
    }

    protected abstract T1 ForConstructor(ConstructorResolver component, T0 context);

    protected abstract T1 ForConstant(TypedConstant component, T0 context);

    protected abstract T1 ForServiceProvider(ServiceProviderResolver component, T0 context);

    protected abstract T1 ForEnumerable(EnumerableResolver component, T0 context);

    protected abstract T1 ForFactory(FactoryRegistration component, T0 context);
}
internal sealed class BlockHash : DigestBase
{
    private readonly int digestLength;
    private ulong initialH1;
    private ulong initialH2;
    private ulong initialH3;
    private ulong initialH4;
    private ulong initialH5;
    private ulong initialH6;
    private ulong initialH7;
    private ulong initialH8;
    /// <summary>
    /// Example: bitLength 256 passes all three checks and gives a 32-byte digest. Lengths of 512 or
    /// more, lengths that are not multiples of 8, and exactly 384 are rejected with
    /// ArgumentException.
    /// </summary>
    public BlockHash(int bitLength)
    {
        if (bitLength >= 512)
        {
            throw new ArgumentException(StringTable.cgza(1246038828), StringTable.cgza(1246038805));
        }

        if (bitLength % 8 != 0)
        {
            throw new ArgumentException(StringTable.cgza(1246038786), StringTable.cgza(1246038752));
        }

        if (bitLength == 384)
        {
            throw new ArgumentException(StringTable.cgza(1246038749), StringTable.cgza(1246038710));
        }
        digestLength = bitLength / 8;
        // The starting state depends on the output length, so it must be built before Reset, which
        // copies the saved initialH values into the working state.
        this.InitializeTruncatedState(digestLength * 8);
        Reset();
    }

    public BlockHash(BlockHash source) : base(source)
    {
        // digestLength is set before CopyStateFrom runs, because that method compares digest
        // lengths and would otherwise compare against zero.
        digestLength = source.digestLength;
        CopyStateFrom(source);
    }

    public override string AlgorithmName()
    {
        // The bit length is appended in decimal, for example 256 for a 32-byte digest.
        return StringTable.cgza(1246038691) + (digestLength * 8);
    }

    public override int GetByteLength()
    {
        return digestLength;
    }

    /// <summary>
    /// Writes exactly digestLength bytes starting at offset. The eight state words each supply up
    /// to 8 bytes, taken most significant first. Example: 28 bytes uses words one to three in full
    /// and only the upper 4 bytes of the fourth. The trailing Reset lets the same object start a
    /// new hash.
    /// </summary>
    public override int WriteDigest(byte[] hash, int offset)
    {
        this.ecac();
        WriteBigEndian(ebzr, hash, offset, digestLength);
        if (digestLength > 8)
        {
            WriteBigEndian(ebzs, hash, offset + 8, digestLength - 8);
            if (digestLength > 16)
            {
                WriteBigEndian(ebzt, hash, offset + 16, digestLength - 16);
                if (digestLength > 24)
                {
                    WriteBigEndian(ebzu, hash, offset + 24, digestLength - 24);
                    if (digestLength > 32)
                    {
                        WriteBigEndian(ebzv, hash, offset + 32, digestLength - 32);
                        if (digestLength > 40)
                        {
                            WriteBigEndian(ebzw, hash, offset + 40, digestLength - 40);
                            if (digestLength > 48)
                            {
                                WriteBigEndian(ebzx, hash, offset + 48, digestLength - 48);
                                if (digestLength > 56)
                                {
                                    WriteBigEndian(ebzy, hash, offset + 56, digestLength - 56);
                                }
                            }
                        }
                    }
                }
            }
        }
        Reset();
        return digestLength;
    }

    public override void Reset()
    {
        base.Reset();
        ebzr = initialH1;
        ebzs = initialH2;
        ebzt = initialH3;
        ebzu = initialH4;
        ebzv = initialH5;
        ebzw = initialH6;
        ebzx = initialH7;
        ebzy = initialH8;
    }

    public override IChainable Clone()
    {
        return new BlockHash(this);
    }

    public override void CopyStateFrom(IChainable source)
    {
        // A source of a different class throws InvalidCastException from this cast. A BlockHash
        // with a different output length throws CastFailureException, because its starting values
        // differ.
        BlockHash tSha = (BlockHash)source;
        if (digestLength != tSha.digestLength)
        {
            throw new CastFailureException(StringTable.cgza(1246038684));
        }

        // The base-state copy comes first. The eight saved starting values follow, so a later
        // Reset on this copy returns to the source's starting point.
        this.ecac(tSha);
        initialH1 = tSha.initialH1;
        initialH2 = tSha.initialH2;
        initialH3 = tSha.initialH3;
        initialH4 = tSha.initialH4;
        initialH5 = tSha.initialH5;
        initialH6 = tSha.initialH6;
        initialH7 = tSha.initialH7;
        initialH8 = tSha.initialH8;
    }

    private void InitializeTruncatedState(int bitLengthSha512)
    {
        /*
		 * Initialize SHA-512/t values according to the procedure described in
		 * Federal Information Processing Standards Publication 180-4 section 5.3.6.
		 */
        ebzr = 14964410163792538797ul;
        ebzs = 2216346199247487646ul;
        ebzt = 11082046791023156622ul;
        ebzu = 65953792586715988ul;
        ebzv = 17630457682085488500ul;
        ebzw = 4512832404995164602ul;
        ebzx = 13413544941332994254ul;
        ebzy = 18322165818757711068ul;

        // Following the FIPS 180-4 procedure, the ASCII label "SHA-512/" and then t in decimal are
        // fed through aaoo, starting from the fixed words set above.
        aaoo((byte)'S');
        aaoo((byte)'H');
        aaoo((byte)'A');
        aaoo((byte)'-');
        aaoo((byte)'5');
        aaoo((byte)'1');
        aaoo((byte)'2');
        aaoo((byte)'/');

        // These branches write t as three, two or one digit. For example, 224 gives '2', '2', '4';
        // 96 gives '9', '6'; and 8 gives '8'. Adding 48 turns a digit value into its ASCII
        // character.
        if (bitLengthSha512 > 100)
        {
            aaoo((byte)(bitLengthSha512 / 100 + 48));
            bitLengthSha512 %= 100;
            aaoo((byte)(bitLengthSha512 / 10 + 48));
            bitLengthSha512 %= 10;
            aaoo((byte)(bitLengthSha512 + 48));
        }
        else if (bitLengthSha512 > 10)
        {
            aaoo((byte)(bitLengthSha512 / 10 + 48));
            bitLengthSha512 %= 10;
            aaoo((byte)(bitLengthSha512 + 48));
        }
        else
        {
            aaoo((byte)(bitLengthSha512 + 48));
        }

        // As in WriteDigest, ecac runs before the state words are read. The words it leaves become
        // this length's starting values, saved for every later Reset.
        this.ecac();
        initialH1 = ebzr;
        initialH2 = ebzs;
        initialH3 = ebzt;
        initialH4 = ebzu;
        initialH5 = ebzv;
        initialH6 = ebzw;
        initialH7 = ebzx;
        initialH8 = ebzy;
    }

    /// <summary>
    /// length may be more than 8. The high half takes up to 4 bytes, and the low half is written
    /// only when more than 4 are requested.
    /// </summary>
    private static void WriteBigEndian(ulong hash, byte[] dst, int offset, int length)
    {
        if (length > 0)
        {
            WriteBigEndian((uint)(hash >> 32), dst, offset, length);
            if (length > 4)
            {
                WriteBigEndian((uint)hash, dst, offset + 4, length - 4);
            }
        }
    }

    private static void WriteBigEndian(uint bytes, byte[] dst, int offset, int length)
    {
        // With length 2, the loop writes i = 1 (bits 16 to 23) and then i = 0 (bits 24 to 31). So
        // a shortened write keeps only the most significant bytes, in big-endian order.
        int i = Math.Min(4, length);
        while (--i >= 0)
        {
            int shift = 8 * (3 - i);
            dst[offset + i] = (byte)(bytes >> shift);
        }
    }

}
internal sealed class SectionReader
{
    private Section3[] sections;
    /// <summary>
    /// Each marker string read starts a new run of entries from Section3.ejej. The run ends when a
    /// returned step's ejej() is true, and that ending step is not kept. A later marker replaces
    /// the earlier result, and an empty run leaves the earlier result in place.
    /// </summary>
    internal static SectionReader Read(JsonReader textReader)
    {
        SectionReader op = null;
        for (var line = textReader.ReadString(); line != null; line = textReader.ReadString())
        {
            if (line == StringTable.cgza(1247170460))
            {
                var op2 = new System.Collections.Generic.List<Section3>();

                for (var step = Section3.ejej(textReader); !step.ejej(); step = Section3.ejej(textReader))
                {
                    op2.Add(step);
                }

                if (op2.Count > 0)
                {
                    op = new SectionReader(op2.ToArray());
                }
            }
            else
            {
                // Any string other than the marker is not consumed. The reader is moved back to
                // that value's start so the caller can read it, and reading stops there.
                textReader.ResetToValueStart();
                return op;
            }
        }

        // The input ran out, so the result is null if no marker was seen or every run was empty.
        return op;
    }

    private SectionReader(Section3[] steps)
    {
        SetSections(steps);
    }

    internal Section3[] GetSections()
    {
        return sections;
    }

    private void SetSections(Section3[] value)
    {
        sections = value;
    }

}
internal static class ShadingWriter
{
    /// <summary>
    /// The attributes are written on the element from ctx.agbu. Both colors go through ctx.agbk,
    /// and TextureNil writes nothing at all.
    /// </summary>
    internal static void ApplyShading(ExportContext ctx, ZenbeMex.Shading shading, string patternAttr, string fgAttr, string bgAttr, string srgbAttr)
    {
        ElementWriter elem = ctx.agbu();
        switch (shading.Texture)
        {
        case ZenbeMex.TextureIndex.TextureNone:
        {
            elem.bjza(bgAttr, ctx.agbk(shading.firg()), 0);
            elem.bjza(fgAttr, ctx.agbk(shading.firf()));
            return;
        }
        case ZenbeMex.TextureIndex.TextureSolid:
        {
            // Solid texture always writes 10000 as the pattern value, and the extra 0 goes to the
            // foreground color, not the background as in the TextureNone case.
            elem.bjza(patternAttr, 10000);
            elem.bjza(fgAttr, ctx.agbk(shading.firf()), 0);
            elem.bjza(bgAttr, ctx.agbk(shading.firg()));
            return;
        }
        default:
        {
            if (shading.Texture != ZenbeMex.TextureIndex.TextureNil)
            {
                // For any other texture, the rate from CharacterScripts.awec is written as
                // fixed-point. When srgbAttr is given, that single attribute is written in its
                // place.
                double patternRate = CharacterScripts.awec(shading.Texture);
                if (srgbAttr == null)
                {
                    elem.bjza(patternAttr, DocumentFormatConverter.DoubleToFixed(patternRate));
                }
                else
                {
                    elem.bjza(srgbAttr);
                }

                elem.bjza(fgAttr, ctx.agbk(shading.firf()));
                elem.bjza(bgAttr, ctx.agbk(shading.firg()));
            }

            break;
        }
        }
    }
}
internal static class TextJoiner
{
    /// <summary>
    /// The segments from TextSegment.atmb are concatenated in order, each through atmd(). An input
    /// that yields no segments returns an empty string.
    /// </summary>
    public static string JoinSegments(string p)
    {
        var tokens = TextSegment.atmb(p);

        var sb = new StringBuilder();
        foreach (var each in tokens)
            sb.Append(each.atmd());

        return sb.ToString();
    }
}
