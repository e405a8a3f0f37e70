using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcConnectionPointEccentricity describes the amount of eccentricity at an element to element connection.  This eccentricity is measured at a point of connection between two elements.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConnectionPointEccentricity.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConnectionPointEccentricity4X3 : IfcConnectionPointGeometry4X3
	{		
		/// <summary>
		/// The three offsets are separate length measures, and each is stored as given without
		/// checks on range or sign.
		/// </summary>
		private IfcLengthMeasure4X3 _eccentricityInX;
		/// <summary>
		/// The amount of eccentricity measured in the x direction.
		/// </summary>
		[EntityAttribute]
		public IfcLengthMeasure4X3 EccentricityInX { get { return _eccentricityInX; } set { _eccentricityInX = value; }} 

		/// <summary>
		/// The y offset is kept apart from x and z, so each axis can be set or read alone.
		/// </summary>
		private IfcLengthMeasure4X3 _eccentricityInY;
		/// <summary>
		/// The amount of eccentricity measured in the y direction.
		/// </summary>
		[EntityAttribute]
		public IfcLengthMeasure4X3 EccentricityInY { get { return _eccentricityInY; } set { _eccentricityInY = value; }} 

		/// <summary>
		/// The z offset is stored like the other two; nothing here ties the three together.
		/// </summary>
		private IfcLengthMeasure4X3 _eccentricityInZ;
		/// <summary>
		/// The amount of eccentricity measured in the z direction.
		/// </summary>
		[EntityAttribute]
		public IfcLengthMeasure4X3 EccentricityInZ { get { return _eccentricityInZ; } set { _eccentricityInZ = value; }} 
	}
}
