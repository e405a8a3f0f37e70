using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// DEPRECATED&lt;br/&gt;
	/// Definition from IFC4: The first purpose of this entity is to allow the assignment of an array of styles (a list) to a single geometric representation item. This can be seen as an analogy to have more than one color at disposition for one geometry. The definitions of styling is handle by the subtypes. The second purpose is to allow for future unification of presentation styles. Depending on the needs of the presentation, different subtype might be created. The third purpose is to preserve backwards compatibility. The attribute styles take the list of presentation styles.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcPresentationStyleAssignment4 : IfcEntityBase, ISelectionSet, IIfcEntity, IDrawingEntity
{
		IfcCollection<IfcSelect> ISelectionSet.GetSelections() { return this.Styles.Select<IfcSelect>(a => a); }

 private IfcCollection<IfcPresentationStyleSelect4> styles;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPresentationStyleSelect4))]
		public IfcCollection<IfcPresentationStyleSelect4> Styles
		{
			get { return styles; }
			set
			{
				styles = value;
			}

		}
}
}
