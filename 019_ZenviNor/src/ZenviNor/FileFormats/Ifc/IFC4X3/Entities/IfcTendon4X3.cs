using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>Definition from IAI: An IfcTendon is a reinforcing element that represents a tendon, which is an wire, rod, strand or an assembly of such elements in prestressed concrete during construction. It can be used also as un-bonded prestressing element in reinforced concrete, as a cable in cable-stayed bridges, etc.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTendon4X3 : IfcReinforcingElement4X3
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
		/// <summary>Attribute TensionForce</summary>
		[EntityAttribute]
		public IfcForceMeasure4X3 TensionForce
		{
			get;
			set;
		}
		/// <summary>Attribute PreStress</summary>
		[EntityAttribute]
		public IfcPressureMeasure4X3 PreStress
		{
			get;
			set;
		}
		/// <summary>Attribute FrictionCoefficient</summary>
		[EntityAttribute]
		public IfcNormalisedRatioMeasure4X3 FrictionCoefficient
		{
			get;
			set;
		}
		/// <summary>Attribute AnchorageSlip</summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 AnchorageSlip
		{
			get;
			set;
		}
		/// <summary>Attribute MinCurvatureRadius</summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 MinCurvatureRadius
		{
			get;
			set;
		}
	}
}
