using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcClassificationNotation : IfcEntityBase
	{
		#region Fields
		private IfcCollection<IfcClassificationNotationFacet> notationFacets;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		[CollectionItemType(ItemType = typeof(IfcClassificationNotationFacet))]
		public IfcCollection<IfcClassificationNotationFacet> NotationFacets { get => this.notationFacets; set => this.notationFacets = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
