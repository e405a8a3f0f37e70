/*
 * Adds the building-specific data to an IFC4 spatial structure element: two elevations and a
 * postal address. All three are plain stored values, with no validation or unit conversion here.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBuilding4 : IfcSpatialStructureElement4
	{
		/// <summary>
		/// Both elevations use IfcLengthMeasure4 rather than the positive-only measure used for
		/// profile dimensions. Under the IFC length measure, a value below the reference level,
		/// such as a negative terrain elevation, still fits the type.
		/// </summary>
		private IfcLengthMeasure4 elevationOfRefHeight;

		private IfcLengthMeasure4 elevationOfTerrain;

		private IfcPostalAddress4 buildingAddress;

		[EntityAttribute]
		public IfcLengthMeasure4 ElevationOfRefHeight
		{
			get
			{
				return elevationOfRefHeight;
			}
			set
			{
				elevationOfRefHeight = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4 ElevationOfTerrain
		{
			get
			{
				return elevationOfTerrain;
			}
			set
			{
				elevationOfTerrain = value;
			}
		}

		[EntityAttribute]
		public IfcPostalAddress4 BuildingAddress
		{
			get
			{
				return buildingAddress;
			}
			set
			{
				buildingAddress = value;
			}
		}
	}
}
