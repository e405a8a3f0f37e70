using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcProductDefinitionShape
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProductDefinitionShape4X3 : IfcProductRepresentation4X3
    {
        private bool IsRepresentationOf(IfcProduct4X3 x) => x.Representation != null && x.Representation.Equals(this);

        private bool IsShapeOfAspect(IfcShapeAspect4X3 x) => x.PartOfProductDefinitionShape != null && x.PartOfProductDefinitionShape.Equals(this);
    }
}
