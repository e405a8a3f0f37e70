/*
 * Holds a drawing-settings record as seven typed column properties and a list of ImportOptionSet
 * children. The constructor registers each column with ColumnFactory under its own CadGroupCode,
 * and the Get/Set pairs then expose those same property objects. Accept dispatches to the
 * visitor's VisitRecord108.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class CadDrawingSettings
: EntityWithChildren
{
    /// <summary>
    /// Starts as an empty list; GetEntities hands out this same list object, so callers add to it
    /// directly, and SetEntities swaps in a new one.
    /// </summary>
    private List<ImportOptionSet> entities;

    public CadDrawingSettings()
    {
        SetStyleRef( ObjectType.MLINESTYLE );
        // Each column is created for one group code and registered against this instance, then
        // cast to the type its getter returns; if the factory built another type for that code,
        // the cast throws InvalidCastException.
        voz = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, "Default MLine style");
        vpa = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, "Default MLine style");
        vpb = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, "Default MLine style");
        vpc = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, "Default MLine style");
        vpd = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, this, "Default MLine style");
        vpe = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad052, this, "Default MLine style");
        vpf = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, "Default MLine style");
        entities = new List<ImportOptionSet>();
    }

    public StringProperty GetPrimaryStyle()
    {
        return voz;
    }

    /// <summary>
    /// This and the other setters only change the field reference; no ColumnFactory call is made
    /// for the new value.
    /// </summary>
    public void SetPrimaryStyle( StringProperty value )
    {
        voz = value;
    }

    public ShortProperty GetSecondaryStyle()
    {
        return vpa;
    }

    public void SetSecondaryStyle( ShortProperty value )
    {
        vpa = value;
    }

    public StringProperty GetTextStyle()
    {
        return vpb;
    }

    public void SetTextStyle( StringProperty value )
    {
        vpb = value;
    }

    public ShortProperty GetDimensionStyle()
    {
        return vpc;
    }

    public void SetDimensionStyle( ShortProperty value )
    {
        vpc = value;
    }

    public DoubleProperty GetArrowStyle()
    {
        return vpd;
    }

    public void SetArrowStyle( DoubleProperty value )
    {
        vpd = value;
    }

    public DoubleProperty GetHatchStyle()
    {
        return vpe;
    }

    public void SetHatchStyle( DoubleProperty value )
    {
        vpe = value;
    }

    public ShortProperty GetLeaderStyle()
    {
        return vpf;
    }

    public void SetLeaderStyle( ShortProperty value )
    {
        vpf = value;
    }

    public List<ImportOptionSet> GetEntities()
    {
        return entities;
    }

    public void SetEntities( List<ImportOptionSet> value )
    {
        entities = value;
    }

    /// <summary>
    /// Double dispatch: the visitor gets this concrete instance through its VisitRecord108
    /// overload.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08( RecordVisitor visitor )
    {
        visitor.VisitRecord108(this);
    }
}
