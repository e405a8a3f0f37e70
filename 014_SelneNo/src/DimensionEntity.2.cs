/*
 * Models a DIMENSION CAD entity holding a definition point (attributes Cad015, Cad025, Cad035) and
 * a double dimension value (Cad040). The constructor builds both and registers them under the same
 * string-table entry. CopyFrom takes them from another DimensionEntity. WriteEntityData emits the
 * base entity data, a subclass marker, the three coordinates, the value and the extended data, in
 * that order.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class DimensionEntity : CadDimensionEntity3
{
    private CadPoint definitionPoints;

    public DimensionEntity()
    {
        this.SetEntityType(CadConsts.CadEntityTypeName.DIMENSION);
        this.SetExtensionData(CadEntityMode.Undefined);

        this.definitionPoints = new CadPoint(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035);
        // The factory result is cast to CadDoubleProperty, so any other type returned for Cad040
        // throws InvalidCastException during construction.
        this.dimensionValue = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad040);

        this.definitionPoints.SaveTo(StringTable.GetString(1522676994), this);
        this.AddEntity(StringTable.GetString(1522676994), this.dimensionValue);
    }

    public double GetDimensionValue()
    {
        return this.dimensionValue.GetValue52();
    }

    public void SetDimensionValue(double value)
    {
        this.dimensionValue.SetValue(value);
    }

    public CadPoint GetDefinitionPoints()
    {
        return this.definitionPoints;
    }

    public void SetDefinitionPoints(CadPoint value)
    {
        this.definitionPoints = value;
    }

    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        // Only a source that is a DimensionEntity contributes the point and value; any other
        // source leaves them as constructed, after the base copy.
        DimensionEntity other = source as DimensionEntity;
        if (other != null)
        {
            this.definitionPoints = other.definitionPoints;
            this.dimensionValue = other.dimensionValue;
        }
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        // Order matters for the output: base entity data first, then the subclass marker, then the
        // group-coded attributes, with extended data last.
        this.WriteEntityData4(writer, stream);
        writer.WriteSubclassMarker(
            stream, 
            StringTable.GetString(1522881431), 
            StringTable.GetString(1522676994), 
            CadConsts.CadAcadVersion.NONE, 
            3, 
            1);
        // Coordinates come from the current definition point, so a point set through
        // SetDefinitionPoints is the one written.
        writer.WriteAttribute(
            this.EntityTable, 
            stream, 
            CadEntityAttribute.Cad015, 
            this.GetDefinitionPoints().GetX(), 
            StringTable.GetString(1522676994));
        writer.WriteAttribute(
            this.EntityTable, 
            stream, 
            CadEntityAttribute.Cad025, 
            this.GetDefinitionPoints().GetY(), 
            StringTable.GetString(1522676994));
        writer.WriteAttribute(
            this.EntityTable, 
            stream, 
            CadEntityAttribute.Cad035, 
            this.GetDefinitionPoints().GetZ(), 
            StringTable.GetString(1522676994));
        // The value is read through GetDimensionValue, so it reflects the latest SetDimensionValue
        // call.
        writer.WriteAttribute(
            this.EntityTable, 
            stream, 
            CadEntityAttribute.Cad040, 
            this.GetDimensionValue(), 
            StringTable.GetString(1522676994));
        writer.WriteExtendedData(stream, this.GetHeader());
    }
}
