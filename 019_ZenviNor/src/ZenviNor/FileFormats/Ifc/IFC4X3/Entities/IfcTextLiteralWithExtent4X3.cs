using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>An IfcTextLiteralWithExtent is a piece of text which is contained by its statement of extent and whose text transformations are defined by attributes of a referenced IfcTextStyle associated with the literal.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTextLiteralWithExtent4X3 : IfcTextLiteral4X3, IEntityDescriptor, IIfcKeyed, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		/// <summary><para>The extent relative to the text path, that encompasses the characters defined by this text item.</para></summary>
		[EntityAttribute]
		public IfcPlanarExtent4X3 Extent
		{
			get;
			set;
		}
		/// <summary><para>Identifies the extents location with respect to point defined in IfcTextLiteral.Placement.</para></summary>
		[EntityAttribute]
		public IfcBoxAlignment4X3 BoxAlignment
		{
			get;
			set;
		}
		IIfcSizedEntity IEntityDescriptor.GetInfo()
		{
			return Extent;
		}
		string IEntityDescriptor.GetAlignment()
		{
			return BoxAlignment.Value.Value;
		}
	}
}
