namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using SmsURsAZZ0p1vqgpTXq;
using SmsURsAZZ0p1vqgpTXq.Attributes;
using SmsURsAZZ0p1vqgpTXq.Collections.Generic;

using System.Linq.Expressions;
using System.Xml.Serialization;

///<summary>
/// Entity IfcTankType definition.
///</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTankType : IfcFlowStorageDeviceType
{
    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTankTypeEnum? PredefinedType { get; set; }
}
