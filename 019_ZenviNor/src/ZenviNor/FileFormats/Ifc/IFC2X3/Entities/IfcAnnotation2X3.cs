namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcAnnotation2X3 : IfcProduct2X3
    {
        
        private bool IsContainedIn(IfcRelContainedInSpatialStructure2X3 relation)
        {
            if ((relation.RelatedElements != null))
            {
                return relation.RelatedElements.Contains(this);
            }
            return false;
        }
    }
}
