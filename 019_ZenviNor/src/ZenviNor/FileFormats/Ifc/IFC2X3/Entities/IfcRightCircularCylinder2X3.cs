using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRightCircularCylinder
	/// </para>
	/// <para>
	/// A right circular cylinder is a volume that has a circular base, and is extended along the axis of that base. The referenced placement defines the cylinder with respect to the global coordinate system, where Position.P(3) denotes the local Z axis.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRightCircularCylinder2X3 : IfcCsgPrimitive3D2X3, IIfcDimensional, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywr;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fyws;

		/// <summary>
		/// The height of the cylinder. The height must be greater than zero.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Height
		{
			get
			{
				return fywr;
			}
			set
			{
				fywr = value;
			}
		}

		/// <summary>
		/// The radius of the circular base of the cylinder. The radius must be greater than zero.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius
		{
			get
			{
				return fyws;
			}
			set
			{
				fyws = value;
			}
		}

		double IIfcDimensional.GetMass()
		{
			return Radius.Value.Value;
		}

		double IIfcDimensional.GetLength()
		{
			return Height.Value.Value;
		}
	}
}
