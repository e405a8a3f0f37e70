/*
 * Adds to a flow terminal one optional predefined type from the liquid terminal enumeration,
 * exposed through a single EntityAttribute-tagged property.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcLiquidTerminal4X3 : IfcFlowTerminal4X3
{
    /// <summary>
    /// Nullable, so it stays null until assigned, and null can be written back to mean that no
    /// predefined type is recorded.
    /// </summary>
    private IfcLiquidTerminalTypeEnum4X3? predefinedType;

    [EntityAttribute]
    public IfcLiquidTerminalTypeEnum4X3? PredefinedType {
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
