/*
 * Represents a SECTIONSETTINGS CAD object with two 32-bit integer properties, bound to Cad090 and
 * Cad091 under the "SectionTypeCount" name, plus a CadEntityReader5 settings object. The setters
 * replace fields directly, and visitors are sent to VisitEntity19.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class SectionSettingsObject : CadEntity8
{
    private CadEntityReader5 settings;

    public SectionSettingsObject()
    {
        this.SetObjectType(CadConsts.CadObjectTypeName.SECTIONSETTINGS);
        // The factory results are cast, so a type other than CadInt32EntityProperty for either
        // attribute makes construction throw.
        this.primaryValue = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad090, this, "SectionTypeCount");
        this.secondaryValue = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad091, this, "SectionTypeCount");
        this.settings = new CadEntityReader5();
    }

    public CadEntityReader5 GetSettings()
    {
        return this.settings;
    }

    public void SetSettings(CadEntityReader5 value)
    {
        this.settings = value;
    }

    public CadInt32EntityProperty GetPrimaryValue()
    {
        return this.primaryValue;
    }

    public void SetPrimaryValue(CadInt32EntityProperty value)
    {
        this.primaryValue = value;
    }

    public CadInt32EntityProperty GetSecondaryValue()
    {
        return this.secondaryValue;
    }

    public void SetSecondaryValue(CadInt32EntityProperty value)
    {
        this.secondaryValue = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity19(this);
    }
}
