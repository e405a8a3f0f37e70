using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOutletType4 : IfcFlowTerminalType4
{
    private IfcOutletTypeEnum4? predefinedType;

    [EntityAttribute]
    public IfcOutletTypeEnum4? PredefinedType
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
