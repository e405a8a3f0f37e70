using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>Tendon type defines values and characteristics that are inherent to a group of similar tendons.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTendonType4X3 : IfcReinforcingElementType4X3
	{
		/// <summary>Attribute PredefinedType</summary>
		[EntityAttribute]
		public IfcTendonTypeEnum4X3? PredefinedType
		{
			get;
			set;
		}
		/// <summary>Attribute NominalDiameter</summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 NominalDiameter
		{
			get;
			set;
		}
		/// <summary>Attribute CrossSectionArea</summary>
		[EntityAttribute]
		public IfcAreaMeasure4X3 CrossSectionArea
		{
			get;
			set;
		}
		/// <summary>Attribute SheathDiameter</summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 SheathDiameter
		{
			get;
			set;
		}
	}
}
