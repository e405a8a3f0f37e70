using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Light Distribution Data (IfcLightDistributionData) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLightDistributionData4 : IfcEntityBase
	{
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4 @mainPlaneAngle_15362;
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4> @secondaryPlaneAngle_15363;
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLuminousIntensityDistributionMeasure4> @luminousIntensity_15364;

		/// <summary>
		/// Attribute MainPlaneAngle from IfcLightDistributionData entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4 MainPlaneAngle
		{
			
			get
			{
				return this.@mainPlaneAngle_15362; }
			set { this.@mainPlaneAngle_15362 = value; }
		}
		
		/// <summary>
		/// Attribute SecondaryPlaneAngle from IfcLightDistributionData entity
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4> SecondaryPlaneAngle
		{
			
			get
			{
				return this.@secondaryPlaneAngle_15363; }
			set { this.@secondaryPlaneAngle_15363 = value; }
		}
		
		/// <summary>
		/// Attribute LuminousIntensity from IfcLightDistributionData entity
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLuminousIntensityDistributionMeasure4))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLuminousIntensityDistributionMeasure4> LuminousIntensity
		{
			
			get
			{
				return this.@luminousIntensity_15364; }
			set { this.@luminousIntensity_15364 = value; }
		}
	}
}
