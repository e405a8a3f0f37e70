using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPerformanceHistory4 : IfcControl4
{
    private IfcLabel4 lifeCyclePhase;

    private IfcPerformanceHistoryTypeEnum4? predefinedType;

    [EntityAttribute]
    public IfcLabel4 LifeCyclePhase
    {
        get
        {
            return lifeCyclePhase;
        }
        set
        {
            lifeCyclePhase = value;
        }
    }

    [EntityAttribute]
    public IfcPerformanceHistoryTypeEnum4? PredefinedType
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
