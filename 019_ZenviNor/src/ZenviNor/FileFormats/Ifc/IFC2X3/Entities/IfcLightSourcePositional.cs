using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightSourcePositional.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLightSourcePositional (supertypes: IfcLightSource)</i>
	/// Position: The location of this light source in the scene.
	/// Radius: The physical radius of the light source. Infinite plane light sources are defined by having a radius of zero, and having their domain be the x-y plane.
	/// ConstantAttenuation: As described for quadratic attenuation.
	/// DistanceAttenuation: As described for quadratic attenuation
	/// QuadricAttenuation: Attenuation is 1/(constantAttenuation + distanceAttenuation * D + quadricAttenuation * D * D), where D is the distance from the spot light along the ray to the surface being illuminated.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightSourcePositional2X3 : IfcLightSource2X3
	{
		#region Fields
		private IfcCartesianPoint2X3 position;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 radius;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 constantAttenuation;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 distanceAttenuation;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 quadricAttenuation;
		#endregion
		[EntityAttribute]
		public IfcCartesianPoint2X3 Position { get { return this.position; } set { this.position = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius { get { return this.radius; } set { this.radius = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 ConstantAttenuation { get { return this.constantAttenuation; } set { this.constantAttenuation = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 DistanceAttenuation { get { return this.distanceAttenuation; } set { this.distanceAttenuation = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3 QuadricAttenuation { get { return this.quadricAttenuation; } set { this.quadricAttenuation = value; } }
	}
}
