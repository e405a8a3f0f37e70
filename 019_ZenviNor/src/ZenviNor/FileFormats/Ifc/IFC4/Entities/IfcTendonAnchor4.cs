using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// A tendon anchor is an individual component of a post-stressed tendon assembly,
	/// which is used as an interface between tendon and concrete structural member.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTendonAnchor4 : IfcReinforcingElement4
	{
		private IfcTendonAnchorTypeEnum4? predefinedType;

		/// <summary>
		/// The predefined type of tendon anchor is used to discriminate between types.
		/// </summary>
		[EntityAttribute]
		public IfcTendonAnchorTypeEnum4? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	} // class IfcTendonAnchor4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
