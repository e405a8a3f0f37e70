/*
 * Mirrors the subcontract resource with the same nullable predefined-type enum, this time on the
 * resource type. Null means the type is not given.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSubContractResourceType4X3 : IfcConstructionResourceType4X3
{
    private global::System.Nullable<IfcSubContractResourceTypeEnum4X3> predefinedType;
        [EntityAttribute]
    public global::System.Nullable<IfcSubContractResourceTypeEnum4X3> PredefinedType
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
}
