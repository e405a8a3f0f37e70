using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The entity IfcConnectionPointEccentricity defines point geometry and, in addition, the eccentricity between axes of connected elements.
	/// HISTORY New entity in IFC Release 1.5.1.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
	{
		private IfcLengthMeasure eccentricityInX;
		private IfcLengthMeasure eccentricityInY;
		private IfcLengthMeasure eccentricityInZ;
		
		///
		/// Distance in x direction between the axes of the connected elements at the point of connection.
		///
		[IfcEntityProperty]
		public IfcLengthMeasure EccentricityInX 
		{
			get { return eccentricityInX; }
			set { this.eccentricityInX = value; }
		}

		///
		/// Distance in y direction between the axes of the connected elements at the point of connection.
		///
		[IfcEntityProperty]
		public IfcLengthMeasure EccentricityInY 
		{
			get { return eccentricityInY; }
			set { this.eccentricityInY = value; }
		}

		///
		/// Distance in z direction between the axes of the connected elements at the point of connection.
		///
		[IfcEntityProperty]
		public IfcLengthMeasure EccentricityInZ 
		{
			get { return eccentricityInZ; }
			set { this.eccentricityInZ = value; }
		}
	}
}
