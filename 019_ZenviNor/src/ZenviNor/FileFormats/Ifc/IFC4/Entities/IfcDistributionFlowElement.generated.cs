namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionFlowElement : IfcDistributionElement
    {
        private Boolean IsRelatingFlowElement(IfcRelFlowControlElements relationship)
        {
             return relationship.RelatingFlowElement != null && relationship.RelatingFlowElement.Equals(this);
        }
    }
}
