namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using SmsURsAZZ0p1vqgpTXq;
using SmsURsAZZ0p1vqgpTXq.Attributes;
using SmsURsAZZ0p1vqgpTXq.Collections.Generic;

using System.Linq.Expressions;
using System.Xml.Serialization;

///<summary>
/// Entity IfcTableColumn definition.
///</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTableColumn : IfcEntityBase
{
    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier Identifier { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Name { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText Description { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit Unit { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcReference ReferencePath { get; set; }
}
