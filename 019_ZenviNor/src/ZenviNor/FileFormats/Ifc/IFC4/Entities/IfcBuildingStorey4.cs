/*
 * Adds a single elevation to an IFC4 spatial structure element for a storey. It is stored as set,
 * and nothing here compares it with other storeys or with a building's elevations.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBuildingStorey4 : IfcSpatialStructureElement4
	{
		private IfcLengthMeasure4 elevation;

		[EntityAttribute]
		public IfcLengthMeasure4 Elevation
		{
			get
			{
				return elevation;
			}
			set
			{
				elevation = value;
			}
		}
	}
}
