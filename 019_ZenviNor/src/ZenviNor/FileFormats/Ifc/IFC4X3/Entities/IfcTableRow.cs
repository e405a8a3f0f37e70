namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using SmsURsAZZ0p1vqgpTXq;
using SmsURsAZZ0p1vqgpTXq.Attributes;
using SmsURsAZZ0p1vqgpTXq.Collections.Generic;

using System.Linq.Expressions;
using System.Xml.Serialization;

///<summary>
/// Entity IfcTableRow definition.
///</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTableRow : IfcEntityBase
{
    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    [SmsURsAZZ0p1vqgpTXq.Attributes.yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue))]
    public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue> RowCells { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean IsHeading { get; set; }
}
