using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// The type definition IfcTendonAnchorType allows for the specification of
	/// type-specific properties that are common to every occurrence of the same
	/// type of tendon anchor.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTendonAnchorType4 : IfcReinforcingElementType4
	{
		private IfcTendonAnchorTypeEnum4? predefinedType;

		/// <summary>
		/// Identifies the predefined types of a tendon anchor from which the type required may be
		/// set.
		/// </summary>
		[EntityAttribute]
		public IfcTendonAnchorTypeEnum4? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	} // class IfcTendonAnchorType4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
