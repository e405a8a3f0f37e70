using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRightCircularCone
	/// </para>
	/// <para>
	/// A right circular cone is a volume that has a circular base and an apex. The direction from the base to the apex is the direction of Height. The base and the apex are co-axial.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRightCircularCone2X3 : IfcCsgPrimitive3D2X3, IOffsetSpan, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywp;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywq;

		/// <summary>
		/// Height of the cone. The height must be greater than zero.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Height
		{
			get
			{
				return fywp;
			}
			set
			{
				fywp = value;
			}
		}

		/// <summary>
		/// Radius of the circular base. The radius must be greater than zero.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BottomRadius
		{
			get
			{
				return fywq;
			}
			set
			{
				fywq = value;
			}
		}

		double IOffsetSpan.GetDX()
		{
			return BottomRadius.Value.Value;
		}

		double IOffsetSpan.GetDY()
		{
			return Height.Value.Value;
		}
	}
}
