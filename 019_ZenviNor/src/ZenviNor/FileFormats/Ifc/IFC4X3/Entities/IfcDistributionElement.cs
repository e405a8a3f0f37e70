using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionElement : IfcElement
    {
        private bool IsRelatedElement(IfcRelConnectsPortToElement relation)
        {
            if (!(relation.RelatedElement is null))
            {
                return relation.RelatedElement.Equals(this);
            }

            return false;
        }

    }
}
