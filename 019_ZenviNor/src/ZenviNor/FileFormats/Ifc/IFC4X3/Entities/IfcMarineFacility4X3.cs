using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Marine facility entity; PredefinedType stays null unless a value is assigned.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMarineFacility4X3 : IfcFacility4X3
{
    private IfcMarineFacilityTypeEnum4X3? predefinedType;

    [EntityAttribute]
    public IfcMarineFacilityTypeEnum4X3? PredefinedType {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return predefinedType;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.predefinedType = value;
        }
    }
}
