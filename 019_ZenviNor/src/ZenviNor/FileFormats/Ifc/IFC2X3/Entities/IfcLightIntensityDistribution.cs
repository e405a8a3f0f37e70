using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightIntensityDistribution.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLightIntensityDistribution</i>
	/// LightDistributionCurve: Arguments as described by CIE Publication Number 102 (Second edition, 1992), table 4.2, taken from the International Lighting Vocabulary, CIE Publication 17.4, section 845-04-38.
	/// DistributionData: The distribution data set.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightIntensityDistribution2X3 : IfcEntityBase
	{
		#region Fields
		private Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightDistributionCurveEnum2X3> lightDistributionCurve;
		private IfcCollection<IfcLightDistributionData2X3> distributionData;
		#endregion
		[EntityAttribute]
		public Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightDistributionCurveEnum2X3> LightDistributionCurve { get { return this.lightDistributionCurve; } set { this.lightDistributionCurve = value; } }
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLightDistributionData2X3))]
		public IfcCollection<IfcLightDistributionData2X3> DistributionData { get { return this.distributionData; } set { this.distributionData = value; } }
	}
}
