namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using SmsURsAZZ0p1vqgpTXq;
using SmsURsAZZ0p1vqgpTXq.Attributes;
using SmsURsAZZ0p1vqgpTXq.Collections.Generic;

using System.Linq.Expressions;
using System.Xml.Serialization;

///<summary>
/// Entity IfcTask definition.
///</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTask : IfcProcess
{
    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Status { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel WorkMethod { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean IsMilestone { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger Priority { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTaskTime TaskTime { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTaskTypeEnum? PredefinedType { get; set; }
}
