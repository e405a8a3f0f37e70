/*
 * Resource-limit options that every constructor seeds with the same defaults. The copy constructor
 * then overwrites most fields from the source, while tjm, tjt and tju are only given their default
 * values there. Only the default constructor calls tjy(75).
 */
using System.Xml.Serialization;

[TagAttribute(FlagKind.Included)]
internal partial class ResourceLimitOptions :
    SettingsBase,
    IPersistable,
    IOptionSet,
    IValueHolder,
    IConfigSource,
    ICopyable
{
    [DefaultCtorAttribute]
    public ResourceLimitOptions()
    {
        tji = ColorRendering.Standard;
        tjl = 8;
        tjm = 104857600;
        tjt = true;
        tju = MeasureUnit.Inch;
        // The value 75 is applied through the tjy method rather than assigned to a field.
        tjy(75);
    }

    public ResourceLimitOptions(ResourceLimitOptions source) : base (source)
    {
        // These defaults are set before copying, so any of them that the assignments below also
        // cover, such as tji and tjl, end up holding the source's value.
        tji = ColorRendering.Standard;
        tjl = 8;
        tjm = 104857600;
        tjt = true;
        tju = MeasureUnit.Inch;
        tje = source.tje;
        tjd = source.tjd;
        tjf = source.tjf;
        tjg = source.tjg;
        tjh = source.tjh;
        tji = source.tji;
        tjj = source.tjj;
        aile = source.aile;
        tjk = source.tjk;
        tjl = source.tjl;
        ailf = source.ailf;
        // This value is transferred through aogb and aerq rather than by reading a field.
        aerq(source.aogb());
        aipc = source.aipc;
    }
}
