using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRevolvedAreaSolid
	/// </para>
	/// <para>
	/// IfcRevolvedAreaSolid describes a solid created by sweeping a two-dimensional area around an axis.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRevolvedAreaSolid2X3 : IfcSweptAreaSolid2X3
	{
		private IfcAxis1Placement2X3 fywi;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3 fywj;

		/// <summary>
		/// The axis around which the ProfileDef is to be swept. It is given in the 
		/// object's local coordinate system.
		/// </summary>
		[EntityAttribute]
		public IfcAxis1Placement2X3 Axis
		{
			get
			{
				return fywi;
			}
			set
			{
				fywi = value;
			}
		}

		/// <summary>
		/// The amount of the circular angle to which the area shall be swept.
		/// The value of the angle 
		/// must be greater than zero and no greater than 360 degrees. The rotation
		/// occurs around the axis following the right-hand rule, such that the thumb 
		/// points in the direction of the axis.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3 Angle
		{
			get
			{
				return fywj;
			}
			set
			{
				fywj = value;
			}
		}
	}
}
