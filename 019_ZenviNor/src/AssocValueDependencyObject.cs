/*
 * Reads an association value dependency from the object stream into the
 * CadAcDbAssocValueDependency given to the constructor. ReadBody fills its fields, and
 * ReadCommonData adds that same instance to the document's object table.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represent AcDbAssocValueDependency
/// </summary>
internal class AssocValueDependencyObject : AssocDependencyLoader
{
    private readonly CadAcDbAssocValueDependency dependency;

    public AssocValueDependencyObject(CadAcDbAssocValueDependency obj, AcDbObjectType type, DimensionData hadler)
        : base(obj, type, hadler)
    {
        this.dependency = obj;
    }

    public override void ReadBody()
    {
        // The base fields come first in the stream, so base.ReadBody must run before the value
        // fields are read.
        base.ReadBody();            
        this.dependency.SetValueIndex(this.ReadInt());
        this.dependency.ValueName = this.ReadText();
        this.dependency.DependentOnObjectValue.DxfCode = (CadEntityAttribute)this.ReadInt();

        // The DXF code picks the type of the stored value. Any code other than these three reads
        // nothing more and leaves the value fields as they were.
        switch (this.dependency.DependentOnObjectValue.DxfCode)
        {
            case CadEntityAttribute.Cad001:
                this.dependency.DependentOnObjectValue.TextValue = this.ReadText();
                break;
            case CadEntityAttribute.Cad040:
                this.dependency.DependentOnObjectValue.BitDoubleValue = this.ReadDoubleField();
                break;
            case CadEntityAttribute.Cad090:
                this.dependency.DependentOnObjectValue.BitLongValue = this.ReadInt();
                break;
        }
    }

    public override void ReadCommonData(CadDocument2 virtualization)
    {
        virtualization.GetObjectTable().Add(this.dependency);
    }
}
