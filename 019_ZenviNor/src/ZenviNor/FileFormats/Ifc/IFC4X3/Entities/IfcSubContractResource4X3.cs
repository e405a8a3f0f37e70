/*
 * Adds an optional predefined type to a construction resource for subcontracts. A null value means
 * no type was given; otherwise the enum value comes back exactly as set.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSubContractResource4X3 : IfcConstructionResource4X3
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
