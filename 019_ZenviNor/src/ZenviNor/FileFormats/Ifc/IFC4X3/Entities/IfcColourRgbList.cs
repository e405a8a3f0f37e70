/*
 * Holds a two-dimensional collection of normalised ratio measures as a presentation item. It
 * exposes them through one read-write property that stores and returns the field unchanged, with
 * no checks on the collection's shape or values.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcColourRgbList : IfcPresentationItem
	{
		IfcCollection2D<Types.IfcNormalisedRatioMeasure> colourList;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		[global::ZenviNor.FileFormats.Ifc.IfcCollectionItem(ItemType = typeof(Types.IfcNormalisedRatioMeasure))]
		public IfcCollection2D<Types.IfcNormalisedRatioMeasure> ColourList { get { return colourList; } set { colourList = value; } }
	}
}
