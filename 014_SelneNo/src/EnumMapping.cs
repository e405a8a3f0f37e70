/*
 * Supplies a named value reader whose shared static registry maps thirteen decoded string keys to
 * values from ValueCatalog.StandardProperties. The static constructor fills the registry once
 * through ceqf, and GetLookup hands out that same registry to every caller. GetKind reports
 * CssProperty.DropInitialBeforeAlign, IsEmptyAllowed returns false, and CreateRoot returns bvkv,
 * which is also the value stored under the last registry key.
 */
using System.Runtime.CompilerServices;

internal sealed class EnumMapping : NamedValueReader
{
    private readonly static Registry<ValueBase> lookup;

    /// <summary>
    /// Runs once before the class is first used, so all instances see the same populated registry.
    /// </summary>
    static EnumMapping()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312694283), ValueCatalog.StandardProperties.bvjx);
        lookup.ceqf(StringDecoder.DecodeString(312695104), ValueCatalog.StandardProperties.bvkr);
        lookup.ceqf(StringDecoder.DecodeString(312694289), ValueCatalog.StandardProperties.bvks);
        lookup.ceqf(StringDecoder.DecodeString(312694335), ValueCatalog.StandardProperties.bvkt);
        lookup.ceqf(StringDecoder.DecodeString(312695277), ValueCatalog.StandardProperties.bvkm);
        lookup.ceqf(StringDecoder.DecodeString(312695290), ValueCatalog.StandardProperties.bvkn);
        lookup.ceqf(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.bvkk);
        lookup.ceqf(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.bvkl);
        lookup.ceqf(StringDecoder.DecodeString(312695172), ValueCatalog.StandardProperties.bvko);
        lookup.ceqf(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.bvkp);
        lookup.ceqf(StringDecoder.DecodeString(312695203), ValueCatalog.StandardProperties.bvku);
        lookup.ceqf(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.bvkq);
        lookup.ceqf(StringDecoder.DecodeString(312703111), ValueCatalog.StandardProperties.bvkv);
    }

    [SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675788);
    }

    [SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.DropInitialBeforeAlign;
    }

    [SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvkv;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
