using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Definition from IFC4: &lt;p>The IfcProductDefinitionShape defines a shape aspect, that is the constrained shape representation for a construction element, cost item, mass property, or construction product. The IfcProductDefinitionShape is supertype of the different, in context of a single product, shape views provided in the ProductRepresentation relationship (e.g. the plan view representation, the body (3D) view representation). The IfcProductDefinitionShape maintains the relationship of the different geometry type representations. There can be 0..n IfcProductDefinitionShape instances related to the same IfcProduct instance (inverse attribute Representation from product).&lt;/p> &lt;p>The span of attribute values available for an individual representation view will be bounded by the narrowest scope of the available attribute value set within that view.&lt;/p>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcProductDefinitionShape4 : IfcProductRepresentation4
{
		private bool IsShapeOfProduct (IfcProduct4 v) { return v.Representation != null && v.Representation.Equals(this); }
		private bool HasShapeAspects (IfcShapeAspect4 v) { return v.PartOfProductDefinitionShape != null && v.PartOfProductDefinitionShape.Equals(this); }
}
}
