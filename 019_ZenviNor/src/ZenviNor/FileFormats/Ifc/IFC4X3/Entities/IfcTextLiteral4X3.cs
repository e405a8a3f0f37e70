using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>An IfcTextLiteral is a single line of text whose content is to be presented literally with respect to the text transformations defined by the IfcTextStyle associated with this item. When text is to be displayed literally, all characters will be displayed. Certain characters, like tabulators or carriage returns are to be interpreted by the reading application, if possible.</para><para>The text literal is defined by a point that positions it, either with the default text point alignment, the text box alignment or alternatively defined by a placement. The placement defines a text path that indicates the direction lines of text progress. The default text path is to the right (i.e. the equivalent of IfcTextPath.RIGHT).</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTextLiteral4X3 : IfcGeometricRepresentationItem4X3, IIfcKeyed, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		/// <summary>Attribute Literal</summary>
		[EntityAttribute]
		public IfcPresentableText4X3 Literal
		{
			get;
			set;
		}
		/// <summary>Attribute Placement</summary>
		[EntityAttribute]
		public IfcAxis2Placement4X3 Placement
		{
			get;
			set;
		}
		/// <summary>Attribute Path</summary>
		[EntityAttribute]
		public IfcTextPath4X3? Path
		{
			get;
			set;
		}
		string IIfcKeyed.GetKey()
		{
			return Literal.Value;
		}
		IfcSelect IIfcKeyed.GetSelect()
		{
			return Placement;
		}
	}
}
