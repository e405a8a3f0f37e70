using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCParser.Schema;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
   public class IfcDistributionElement : IfcElement
   {
      private bool IsRelatedElementOf(IfcRelConnectsPortToElement relation)
      {
         if (relation.RelatedElement != null && relation.RelatedElement.Equals(this)) { return true; }
         return false;
      }
   }
}
