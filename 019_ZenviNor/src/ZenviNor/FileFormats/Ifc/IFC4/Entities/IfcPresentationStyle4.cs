using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Definition from IFC4: This entity is used to carry the style information for presentation of geometric shapes. IfcPresentationStyle is an abstract class that is a placeholder for concrete styling attributes like IfcSurfaceStyle or IfcPointStyle. It is itself not instantiable.&lt;br/&gt;
	/// The subordinate styling entity (e.g. IfcSurfaceStyle) may have the name attribute specified. If it is specified it will override the name given by the IfcPresentationStyle. If it is not specified then inheritance will be used.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcPresentationStyle4 : IfcEntityBase, IPresentationStyle, IIfcEntity, IDrawingEntity
{

 private IfcLabel4 name;
/// <summary>
		///  Definition from IFC4: The user defined name of an IfcPresentationStyle. It is only used, if the Name attribute of the style instances (for example, IfcSurfaceStyle, IfcTextStyle, IfcSurfaceParameter.TextStyle) is not provided.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4 Name
		{
			get { return name; }
			set
			{
				name = value;
			}

		}
}
}
