/*
 * Builds a CAD entity whose attributes are each created for a fixed group code and registered on
 * the entity under one shared string-table key, with point attributes registered through SaveTo.
 * ResolveEntities parses the entity's raw bytes into a list of readers using the supplied channel
 * settings. CopyFrom applies the base copy first and then takes over the attributes of another
 * instance of the same type.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadDimension : CadWipeoutEntity
{
    /// <summary>
    /// Each factory result is cast to the type its setter expects, so the factory has to return
    /// that type for the given group code or the cast throws.
    /// </summary>
    public CadDimension()
    {
        SetColor((CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad090, this, StringTable.GetString(1522676922)));
        // Each 3D point takes three group codes, one per axis, and the 2D origin below takes two;
        // SaveTo registers a point on this entity once it is stored.
        SetMinExtent(new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030));
        GetMinExtent().SaveTo(StringTable.GetString(1522676922), this);
        SetMaxExtent(new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031));
        GetMaxExtent().SaveTo(StringTable.GetString(1522676922), this);
        SetInsertPoint(new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032));
        GetInsertPoint().SaveTo(StringTable.GetString(1522676922), this);
        SetOrigin(new CadPoint2D(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023));
        GetOrigin().SaveTo(StringTable.GetString(1522676922), this);
        SetLabel((CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad340, this, StringTable.GetString(1522676922)));
        SetBrightness((CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676922)));
        SetTint((CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad280, this, StringTable.GetString(1522676922)));
        SetBoundary((CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad281, this, StringTable.GetString(1522676922)));
        // Boundary and shade start at 50, while the other short attributes keep whatever value the
        // factory gives them.
        GetBoundary().SetValue(50);
        SetShade((CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad282, this, StringTable.GetString(1522676922)));
        GetShade().SetValue(50);
        SetFlags((CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad283, this, StringTable.GetString(1522676922)));
        SetExtrusion((CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad290, this, StringTable.GetString(1522676922)));
        SetText((CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad360, this, StringTable.GetString(1522676922)));
        SetFillColor((CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071, this, StringTable.GetString(1522676922)));
        SetScale((CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad091, this, StringTable.GetString(1522676922)));
        // Points start as an empty list, not null.
        SetPoints(new List<CadPoint2D>());
    }

    internal List<BinaryBufferReader> ResolveEntities(ChannelSettings settings)
    {
        // A new reader is built on every call, so the bytes from GetBytes are parsed again each
        // time.
        ObjectStreamReader reader = new ObjectStreamReader(GetBytes(), settings);
        return reader.ReadObjects();
    }

    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        CadDimension other = source as CadDimension;
        // For a source of another type the as-cast yields null, and only the base state is copied.
        if (other != null)
        {
            SetColor(other.GetColor());
            SetMinExtent(other.GetMinExtent());
            SetMaxExtent(other.GetMaxExtent());
            SetInsertPoint(other.GetInsertPoint());
            SetOrigin(other.GetOrigin());
            SetLabel(other.GetLabel2());
            SetBrightness(other.GetBrightness());
            SetTint(other.GetTint());
            SetBoundary(other.GetBoundary());
            SetShade(other.GetShade());
            SetFlags(other.GetFlags());
            SetText(other.GetText());
            SetFillColor(other.GetFillColor());
            SetScale(other.GetScale());
            SetPoints(other.GetPoints());
        }
    }
}
