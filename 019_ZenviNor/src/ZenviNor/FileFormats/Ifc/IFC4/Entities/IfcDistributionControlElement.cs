using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFCParser.Schema;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
   public class IfcDistributionControlElement : IfcDistributionElement
   {
      private bool IsRelatedControlElementOf(IfcRelFlowControlElements relation)
      {
         if (relation.RelatedControlElements != null && relation.RelatedControlElements.Contains(this)) { return true; }
         return false;
      }
   }
}
