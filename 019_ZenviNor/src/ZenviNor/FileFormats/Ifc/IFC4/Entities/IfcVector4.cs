using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcVector4 : IfcGeometricRepresentationItem4
	{
		private IfcDirection4 orientation;

		private Ifc.IFC4.Types.IfcLengthMeasure4 magnitude;

		[EntityAttribute]
		public IfcDirection4 Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
			}
		}

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcLengthMeasure4 Magnitude
		{
			get
			{
				return magnitude;
			}
			set
			{
				magnitude = value;
			}
		}
	}
}
