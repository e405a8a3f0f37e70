using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcAnnotation4X3 : IfcProduct4X3
    {
        [EntityAttribute]
        public IfcAnnotationTypeEnum4X3? PredefinedType { get; set; }
        bool ContainedInStructure(IfcRelContainedInSpatialStructure4X3 @this)
        {
            return @this.RelatedElements != null && @this.RelatedElements.Contains(this);
		}
	}
}
