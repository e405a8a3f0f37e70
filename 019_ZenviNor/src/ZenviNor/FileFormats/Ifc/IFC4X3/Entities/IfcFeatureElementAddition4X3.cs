namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcFeatureElementAddition4X3 : IfcFeatureElement4X3
    {
        private bool SelectRelatedFeatureElement(IfcRelProjectsElement4X3 rel)
        {
            return rel.RelatedFeatureElement.Equals(this);
        }
    }
}
