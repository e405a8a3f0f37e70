using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Part of a marine facility; the nullable predefined type distinguishes an unset value from an
/// enum member.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMarinePart4X3 : IfcFacilityPart4X3
{
    private IfcMarinePartTypeEnum4X3? predefinedType;

    [EntityAttribute]
    public IfcMarinePartTypeEnum4X3? PredefinedType {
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
