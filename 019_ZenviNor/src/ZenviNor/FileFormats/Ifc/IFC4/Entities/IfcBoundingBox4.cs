/*
 * Describes an IFC4 bounding box as a corner point plus three dimensions. The properties hold
 * values exactly as set. Nothing here computes the opposite corner or checks the dimensions, so
 * any limit on them comes only from IfcPositiveLengthMeasure4 or from callers.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBoundingBox4 : IfcGeometricRepresentationItem4
	{
		private IfcCartesianPoint4 corner;

		/// <summary>
		/// This is the box's extent along X measured from Corner. YDim and ZDim follow the same
		/// pattern for the other two axes.
		/// </summary>
		private IfcPositiveLengthMeasure4 xDim;

		private IfcPositiveLengthMeasure4 yDim;

		private IfcPositiveLengthMeasure4 zDim;

		[EntityAttribute]
		public IfcCartesianPoint4 Corner
		{
			get
			{
				return corner;
			}
			set
			{
				corner = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 XDim
		{
			get
			{
				return xDim;
			}
			set
			{
				xDim = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 YDim
		{
			get
			{
				return yDim;
			}
			set
			{
				yDim = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 ZDim
		{
			get
			{
				return zDim;
			}
			set
			{
				zDim = value;
			}
		}
	}
}
