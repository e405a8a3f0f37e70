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
	/// A spherical surface, as defined by the IfcSphericalSurface, is a simple spherical surface with a radius parameter.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSphericalSurface : IfcElementarySurface
	{
		#region Fields

		private IfcPositiveLengthMeasure radius;

		#endregion Fields

		#region Properties

		/// <summary>
		/// The radius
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
