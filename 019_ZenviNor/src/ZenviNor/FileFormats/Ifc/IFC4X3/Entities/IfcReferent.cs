using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Defines an object that is representing a point or a line of interest in space,
	/// which is not directly associated with any concrete presentation representation or physical entity,
	/// but references an alignment or other spatially located element.
	/// 
	/// NOTE 1 Typical examples for referents are points of interest along a road alignment (left of alignment, right of alignment, center line), stations for surveying, kilometre stones, special points of a building (chimney location), or the location of outage / fire.
	/// 
	/// NOTE 2 Other topological elements are present to reference positions in space and time.
	/// An <code>IfcReferent</code> is generally expressed by an <code>IfcVirtualElement</code>.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReferent : IfcPositioningElement
	{
		private IfcReferentTypeEnum? predefinedType;
		/// <summary>
		/// Categorization of the type of <code>IfcReferent</code>.
		/// </summary>
		[IfcProperty]
		public IfcReferentTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }
	}
}
