/*
 * Base object that, when constructed, creates its CAD properties tagged with group codes and
 * exposes each through a get/set pair. The group-code 280, 040 and 002 properties are built and
 * registered on this object by ColumnFactory, and the 010/020/030 registry vector saves itself to
 * this object, all under one decoded name; the three Cad070 short properties and the string list
 * are only created.
 */
using System.Collections.Generic;

[Tag]
internal abstract partial class ObjectBase : Component
{
    private Vector3D registry;
    public ObjectBase()
    {
        // The casts throw InvalidCastException if the factory returns another property type for
        // these codes.
        primaryStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312961074));
        secondaryStyle = new ShortProperty(CadGroupCode.Cad070);
        tertiaryStyle = new ShortProperty(CadGroupCode.Cad070);
        hatchStyle = new ShortProperty(CadGroupCode.Cad070);
        // Items starts as an empty list, not null.
        items = new List<StringProperty>();
        registry = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        registry.SaveTo(StringDecoder.DecodeString(312961074), this);
        owner = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312961074));
        defaultItem = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312961074));
    }

    public ShortProperty GetPrimaryStyle()
    {
        return primaryStyle;
    }

    /// <summary>
    /// Setters only replace the field; they call neither ColumnFactory nor SaveTo, so a swapped-in
    /// property isn't registered by this code.
    /// </summary>
    public void SetPrimaryStyle(ShortProperty value)
    {
        primaryStyle = value;
    }

    public ShortProperty GetSecondaryStyle()
    {
        return secondaryStyle;
    }

    public void SetSecondaryStyle(ShortProperty value)
    {
        secondaryStyle = value;
    }

    public ShortProperty GetTertiaryStyle()
    {
        return tertiaryStyle;
    }

    public void SetTertiaryStyle(ShortProperty value)
    {
        tertiaryStyle = value;
    }

    public ShortProperty GetHatchStyle()
    {
        return hatchStyle;
    }

    public void SetHatchStyle(ShortProperty value)
    {
        hatchStyle = value;
    }

    public List<StringProperty> GetItems()
    {
        return items;
    }

    public void SetItems(List<StringProperty> value)
    {
        items = value;
    }

    public Vector3D GetRegistry()
    {
        return registry;
    }

    public void SetRegistry(Vector3D value)
    {
        registry = value;
    }

    public DoubleProperty GetOwner()
    {
        return owner;
    }

    public void SetOwner(DoubleProperty value)
    {
        owner = value;
    }

    public StringProperty GetDefaultItem()
    {
        return defaultItem;
    }

    public void SetDefaultItem(StringProperty value)
    {
        defaultItem = value;
    }
}
