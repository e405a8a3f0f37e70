using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRoundedEdgeFeature
	/// </para>
	/// <para>
	/// A rounded edge feature provides the geometry of a rounded transition between the two surfaces meeting at an edge.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRoundedEdgeFeature2X3 : IfcEdgeFeature2X3
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywy;

		/// <summary>
		/// The attribute Radius is the parameter of the roundness of a fillet surface on edge transition, say a slot.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius
		{
			get
			{
				return fywy;
			}
			set
			{
				fywy = value;
			}
		}
	}
}
