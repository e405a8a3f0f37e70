/*
 * Holds four attribute entries keyed by group codes 330, 177, 044 and 302, created through
 * CadAttributeFactory. Each entry is exposed through a typed getter and setter. ApplyAttributes
 * lets incoming entity values fill these entries when their codes match.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadAttributeStore
{
    public CadAttributeStore()
    {
        // The factory results are cast to concrete entry types, so the factory must return the
        // matching type for each code or construction throws InvalidCastException.
        this.handleAttribute = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad330);
        this.shortAttribute = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad177);
        this.doubleAttribute = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044);
        this.layerNameAttribute = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad302);
    }

    public string GetHandle()
    {
        return this.handleAttribute.GetValue52();
    }

    public void SetHandle(string value)
    {
        this.handleAttribute.SetValue(value);
    }

    public short GetColorIndex()
    {
        return this.shortAttribute.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        this.shortAttribute.SetValue(value);
    }

    public string GetLayerName()
    {
        return this.layerNameAttribute.GetValue52();
    }

    public void SetLayerName(string value)
    {
        this.layerNameAttribute.SetValue(value);
    }

    public double GetLineWeight()
    {
        return this.doubleAttribute.GetValue52();
    }

    public void SetLineWeight(double value)
    {
        this.doubleAttribute.SetValue(value);
    }

    /// <summary>
    /// Codes are tested in the fixed order 330, 177, 044, 302, and each match replaces source with
    /// container.GetHeader(). One call can therefore absorb several values only if they arrive in
    /// that order: a 330 followed by a 177 fills both entries, but a 330 that arrives after a 177
    /// is returned unhandled. The return value is whatever matched none of the later checks.
    /// </summary>
    internal CadEntityValue ApplyAttributes(CadEntityValue source, IPageContainer container)
    {
        if (source.GetEntityAttribute() == CadEntityAttribute.Cad330)
        {
            handleAttribute.twa(source);
            source = container.GetHeader();
        }

        if (source.GetEntityAttribute() == CadEntityAttribute.Cad177)
        {
            shortAttribute.twa(source);
            source = container.GetHeader();
        }

        if (source.GetEntityAttribute() == CadEntityAttribute.Cad044)
        {
            doubleAttribute.twa(source);
            source = container.GetHeader();
        }

        if (source.GetEntityAttribute() == CadEntityAttribute.Cad302)
        {
            layerNameAttribute.twa(source);
            source = container.GetHeader();
        }

        return source;
    }
}
