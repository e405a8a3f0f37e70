using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightDistributionData.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>class IfcLightDistributionData (abstract)</i>
	/// MainPlaneAngle: the main vertical plane for the luminous intensity distribution
	/// SecondaryPlaneAngle: a set of secondary vertical planes (polar to the main plane) for the luminous intensity distribution
	/// LuminousIntensity: a set of sets of luminous intensity values, one set for each vertical plane (see predefined type for further information)
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightDistributionData2X3 : IfcEntityBase
	{
		#region Fields
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3 mainPlaneAngle;
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3> secondaryPlaneAngle;
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLuminousIntensityDistributionMeasure2X3> luminousIntensity;
		#endregion
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3 MainPlaneAngle { get { return this.mainPlaneAngle; } set { this.mainPlaneAngle = value; } }
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3> SecondaryPlaneAngle { get { return this.secondaryPlaneAngle; } set { this.secondaryPlaneAngle = value; } }
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLuminousIntensityDistributionMeasure2X3))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLuminousIntensityDistributionMeasure2X3> LuminousIntensity { get { return this.luminousIntensity; } set { this.luminousIntensity = value; } }
	}
}
