/*
 * Models a surface feature element with an optional predefined type, where null means not given.
 * It also has a private predicate that compares a relationship's RelatedSurfaceFeatures value with
 * this instance through Equals.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSurfaceFeature4X3 : IfcFeatureElement4X3
{
    private global::System.Nullable<IfcSurfaceFeatureTypeEnum4X3> predefinedType;
        [EntityAttribute]
    public global::System.Nullable<IfcSurfaceFeatureTypeEnum4X3> PredefinedType
    {
        get
        {
            return predefinedType;
        }

        set
        {
            predefinedType = value;
        }
    }

    private bool IsSurfaceFeatureForElement(IfcRelAdheresToElement4X3 value)
    {
        return value.RelatedSurfaceFeatures.Equals(this);
    }
}
