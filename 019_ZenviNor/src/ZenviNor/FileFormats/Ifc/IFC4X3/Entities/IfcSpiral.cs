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
	/// A spiral curve is an infinite curve for which the radius of curvature changes, typically with respect to the arc length.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpiral : IfcCurve
	{
		#region Fields

		private IfcAxis2Placement position;

		#endregion Fields

		#region Properties

		/// <summary>
		/// This is the starting point of the curve, placed at the center of the spiral curve.
		/// </summary>
		public IfcAxis2Placement Position
		{
			get { return position; }
			set
			{
				position = value;
			}
		}

		#endregion Properties
	}
}
