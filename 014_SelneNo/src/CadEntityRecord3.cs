/*
 * Wraps a set of typed CAD attribute entries (strings, shorts and doubles) that the constructor
 * creates through CadAttributeFactory, and exposes each entry through a getter and setter pair.
 * Most getters read GetValue52 and most setters call SetValue on the entry, so the values live in
 * the entries and not in fields of this class. Owner works differently: its accessors return and
 * replace the entry object itself.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadEntityRecord3 : CadEntityWithHandles
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadEntityRecord3"/> class.
    /// </summary>
    public CadEntityRecord3()
    {
        // Each entry is bound to this record and to its own CadEntityAttribute code. All entries
        // must exist before any accessor runs, because no accessor checks for null.
        this.name = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, @"XRef path name");
        this.colorIndex = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, @"XRef path name");
        this.height = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, this, @"XRef path name");
        this.width = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, @"XRef path name");
        this.scale = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad050, this, @"XRef path name");
        this.lineWeight = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, this, @"XRef path name");
        this.radius = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, this, @"XRef path name");
        this.layer = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, @"XRef path name");
        this.owner = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad004, this, @"XRef path name");
    }

    public CadStringEntry Owner()
    {
        return this.owner;
    }

    /// <summary>
    /// This replaces the entry object rather than its value, so from then on Owner returns the
    /// entry passed in here and not the one created by the factory.
    /// </summary>
    public void SetOwner(CadStringEntry value)
    {
        this.owner = value;
    }

    public double Height()
    {
        return this.height.GetValue52();
    }

    public void SetHeight(double value)
    {
        this.height.SetValue(value);
    }

    public double Radius()
    {
        return this.radius.GetValue52();
    }

    public void SetRadius(double value)
    {
        this.radius.SetValue(value);
    }

    public double Scale()
    {
        return this.scale.GetValue52();
    }

    public void SetScale(double value)
    {
        this.scale.SetValue(value);
    }

    public string Layer()
    {
        return this.layer.GetValue52();
    }

    public void SetLayer(string value)
    {
        this.layer.SetValue(value);
    }

    public short ColorIndex()
    {
        return this.colorIndex.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        this.colorIndex.SetValue(value);
    }

    public string Name()
    {
        // Name returns the stored string only while the entry reports IsLocked; in every other
        // case it returns an empty string.
        if (this.name.IsLocked())
        {
            return this.name.GetValue52();
        }

        return string.Empty;
    }

    public void SetName(string value)
    {
        this.name.SetValue(value);
    }

    public short LineWeight()
    {
        return this.lineWeight.GetValue52();
    }

    public void SetLineWeight(short value)
    {
        this.lineWeight.SetValue(value);
    }

    public double Width()
    {
        return this.width.GetValue52();
    }

    public void SetWidth(double value)
    {
        this.width.SetValue(value);
    }

}
