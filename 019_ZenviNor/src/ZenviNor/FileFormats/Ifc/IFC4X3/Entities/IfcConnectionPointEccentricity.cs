/*
 * Point connection geometry extended with eccentricity offsets along X, Y and Z. Each offset is a
 * length measure that its property stores and returns without conversion or checks.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
	{
		/// <summary>
		/// The three offsets are independent fields. None is derived from the others or from the
		/// inherited point geometry.
		/// </summary>
		Types.IfcLengthMeasure eccentricityInX;
		Types.IfcLengthMeasure eccentricityInY;
		Types.IfcLengthMeasure eccentricityInZ;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcLengthMeasure EccentricityInX { get { return eccentricityInX; } set { eccentricityInX = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcLengthMeasure EccentricityInY { get { return eccentricityInY; } set { eccentricityInY = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcLengthMeasure EccentricityInZ { get { return eccentricityInZ; } set { eccentricityInZ = value; } }
	}
}
