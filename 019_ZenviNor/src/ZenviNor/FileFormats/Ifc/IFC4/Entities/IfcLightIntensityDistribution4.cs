using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Light Intensity Distribution (IfcLightIntensityDistribution) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLightIntensityDistribution4 : IfcEntityBase
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLightDistributionCurveEnum4> @lightDistributionCurve_15365;
		private IfcCollection<IfcLightDistributionData4> @distributionData_15366;

		/// <summary>
		/// Attribute LightDistributionCurve from IfcLightIntensityDistribution entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLightDistributionCurveEnum4> LightDistributionCurve
		{
			
			get
			{
				return this.@lightDistributionCurve_15365; }
			set { this.@lightDistributionCurve_15365 = value; }
		}
		
		/// <summary>
		/// Attribute DistributionData from IfcLightIntensityDistribution entity
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLightDistributionData4))]
		public IfcCollection<IfcLightDistributionData4> DistributionData
		{
			
			get
			{
				return this.@distributionData_15366; }
			set { this.@distributionData_15366 = value; }
		}
	}
}
