using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionControlElement : IfcDistributionElement
    {
        private bool IsRelatedControlElement(IfcRelFlowControlElements relation)
        {
            if (relation.RelatedControlElements != null)
            {
                return relation.RelatedControlElements.Contains(this);
            }

            return false;
        }

    }
}
