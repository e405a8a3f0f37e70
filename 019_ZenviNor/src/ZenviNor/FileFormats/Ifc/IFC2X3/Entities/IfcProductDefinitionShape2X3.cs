using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcProductDefinitionShape entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcProductDefinitionShape</b> is a definition of shape data related<br />
    /// to a product. The product shape may be defined by several<br />
    /// optional shape representations. This allows for the definition of<br />
    /// geometric as well as non-geometric shapes and for accessing<br />
    /// the shape representations from the products perspective.<br />
    /// See also the definition of <b>IfcProductRepresentation</b> for more<br />
    /// information about possible shape representations.<br />
    /// The <b>IfcProductDefinitionShape</b> can be referenced as the<br />
    /// <b>Representation</b> of any instance of <b>IfcProduct</b>.<br />
    /// HISTORY newly introduced IFC Release 2.0<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcProductDefinitionShape2X3 : IfcProductRepresentation2X3
	{
		private bool IsProductRepresentation(IfcProduct2X3 product)
		{
			return (product.Representation != null) ? product.Representation.Equals(this) : default(bool);
		}
		private bool IsPartOfShape(IfcShapeAspect2X3 aspect)
		{
			return (aspect.PartOfProductDefinitionShape != null) ? aspect.PartOfProductDefinitionShape.Equals(this) : default(bool);
		}
	}

} 
