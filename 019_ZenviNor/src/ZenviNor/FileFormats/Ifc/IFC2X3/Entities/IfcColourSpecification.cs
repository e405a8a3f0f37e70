using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcColourSpecification : IfcEntityBase, IColourSpecification, IColour, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcLabel name;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcLabel Name { get => this.name; set => this.name = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
