using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// An <code>IfcReinforcedSoil</code> is an area of soil that is enhanced through inclusion of tensile elements, strips, fabric and other reinforcing materials buried within the soil.
	/// 
	/// The geometry of an <code>IfcReinforcedSoil</code> may be represented using either an <code>IfcShapeRepresentation</code> (as either a Brep, SolidModel, CSG, Clipping, AdvancedBrep, Tessellation) or <code>IfcProfileRepresentation</code> item.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcedSoil : IfcEarthworksElement
	{
		private IfcReinforcedSoilTypeEnum? predefinedType;
		/// <summary>
		/// Identifies the predefined types of an earthworks element from which the type required may be set.
		/// </summary>
		[IfcProperty]
		public IfcReinforcedSoilTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }
	}
}
