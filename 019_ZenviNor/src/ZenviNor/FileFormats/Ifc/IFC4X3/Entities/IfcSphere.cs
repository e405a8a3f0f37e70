using System.CodeDom.Compiler;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// The IfcSphere is a primitive solid defined by two parameters: the center and radius. It is defined in a local coordinate system by the IfcAxis2Placement3D.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSphere : IfcCsgPrimitive3D, hxi, ufj, bzb, uui, IIfcEntity, IDrawingEntity
	{
		#region Fields

		private IfcPositiveLengthMeasure radius;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Gets the Radius internal.
		/// </summary>
		/// <returns></returns>
		double hxi.__n73b628812b4ea99568b65b7f()
		{
			return Radius.Value.Value;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Radius of the sphere. It defines the spherical surface as the boundary of the sphere solid.
		/// </summary>
		public IfcPositiveLengthMeasure Radius
		{
			get { return radius; }
			set
			{
				radius = value;
			}
		}

		#endregion Properties
	}
}
