using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightSourceSpot.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLightSourceSpot (supertypes: IfcLightSourcePositional)</i>
	/// Orientation: The direction in which the spot is pointing. If it is 'infinite' it will have a radius of zero and its domain will be the plane normal to this direction.
	/// ConcentrationExponent: This controls the concentration of the light in the center of the spot. The higher the concentration, the tighter it is focused in the center of the beam, and the cutoff is also sharper between the spot and the surrounding area.
	/// SpreadAngle: The angle of the cone subtended by the spotlight.
	/// BeamWidthAngle: The angle at which the intensity drops off to one-half of the central intensity.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightSourceSpot2X3 : IfcLightSourcePositional2X3
	{
		#region Fields
		private IfcDirection2X3 orientation;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 concentrationExponent;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositivePlaneAngleMeasure2X3 spreadAngle;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositivePlaneAngleMeasure2X3 beamWidthAngle;
		#endregion
		[EntityAttribute]
		public IfcDirection2X3 Orientation { get { return this.orientation; } set { this.orientation = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 ConcentrationExponent { get { return this.concentrationExponent; } set { this.concentrationExponent = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositivePlaneAngleMeasure2X3 SpreadAngle { get { return this.spreadAngle; } set { this.spreadAngle = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositivePlaneAngleMeasure2X3 BeamWidthAngle { get { return this.beamWidthAngle; } set { this.beamWidthAngle = value; } }
	}
}
