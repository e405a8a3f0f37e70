using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionFlowElement : IfcDistributionElement
    {
        private bool IsRelatingFlowElement(IfcRelFlowControlElements relation)
        {
            if (!(relation.RelatingFlowElement is null))
            {
                return relation.RelatingFlowElement.Equals(this);
            }

            return false;
        }

    }
}
