using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOutlet4 : IfcFlowTerminal4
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
