using System.Linq;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelInterferesElements is a basic binary associative relationship and assigns two elements to the interference that they create.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelInterferesElements : IfcRelConnects
	{
		private IfcInterferenceSelect fkas;
		private IfcInterferenceSelect fkat;
		private IfcConnectionGeometry fkau;
		private IfcIdentifier fkav;
		private IfcLogical fkaw;
		private IfcSpatialZone fkax;

		/// <summary>
		/// <para>IfcRelInterferesElements.RelatingElement : IfcInterferenceSelect: The first element which plays the role of being relating.</para>
		/// <para>In case of hard or soft interference, the relating element should be towards being conditioned (e.g. being adjusted for design).</para>
		/// </summary>
		[IfcAttribute]
		public IfcInterferenceSelect RelatingElement
		{
			get
			{
				return this.fkas;
			}
			set
			{
				this.fkas = value;
			}
		}
		/// <summary>
		/// <para>IfcRelInterferesElements.RelatedElement : IfcInterferenceSelect: The second element which plays the role of being related.</para>
		/// <para>In case of hard or soft interference, the relating element should be towards being adjusting (e.g. adjusting its design).</para>
		/// </summary>
		[IfcAttribute]
		public IfcInterferenceSelect RelatedElement
		{
			get
			{
				return this.fkat;
			}
			set
			{
				this.fkat = value;
			}
		}
		/// <summary>
		/// <para>IfcRelInterferesElements.InterferenceGeometry : OPTIONAL IfcConnectionGeometry: Geometrical representation of a specific connection. Optional in parameter if connection geometry is inversely defined from IfcRelSpaceBoundary.</para>
		/// <para>HISTORY: New attribute in IFC2x3.</para>
		/// </summary>
		[IfcAttribute]
		public IfcConnectionGeometry InterferenceGeometry
		{
			get
			{
				return this.fkau;
			}
			set
			{
				this.fkau = value;
			}
		}
		/// <summary>
		/// <para>IfcRelInterferesElements.InterferenceType: The type of interference happening because of the clash created.</para>
		/// </summary>
		[IfcAttribute]
		public IfcIdentifier InterferenceType
		{
			get
			{
				return this.fkav;
			}
			set
			{
				this.fkav = value;
			}
		}
		/// <summary>
		/// <para>IfcRelInterferesElements.ImpliedOrder : IfcLogical: Indication whether the relative ordering of the two elements is relevant for the connection. If TRUE, then the relating element is implied to be before the related element in a sense that depends on the connection type. An example would be a wall-wall connection where the convention that the first wall is the one, whose surface coincides with the connection centreline, applies. If FALSE, then the ordering is irrelevant for the connection.</para>
		/// </summary>
		[IfcAttribute]
		public IfcLogical ImpliedOrder
		{
			get
			{
				return this.fkaw;
			}
			set
			{
				this.fkaw = value;
			}
		}
		/// <summary>
		/// <para>IfcRelInterferesElements.InterferenceSpace : OPTIONAL IfcSpatialZone: Geometrical representation only in 3D of the connection at the place where the materials of the relating and related element meet. Optional in parameter if connection geometry is inversely defined from IfcRelSpaceBoundary. This position is related to the object placement of the connection.</para>
		///<para>HISTORY: New in IFC4 RC2.</para>
		/// </summary>
		[IfcAttribute]
		public IfcSpatialZone InterferenceSpace
		{
			get
			{
				return this.fkax;
			}
			set
			{
				this.fkax = value;
			}
		}
	}
}
