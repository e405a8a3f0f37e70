namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible types of an <c>IfcConstructionEquipmentResource</c>.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcConstructionEquipmentResourceTypeEnum4
{
    DEMOLISHING,
    EARTHMOVING,
    ERECTING,
    HEATING,
    LIGHTING,
    PAVING,
    PUMPING,
    TRANSPORTING,
    USERDEFINED,
    NOTDEFINED
}
