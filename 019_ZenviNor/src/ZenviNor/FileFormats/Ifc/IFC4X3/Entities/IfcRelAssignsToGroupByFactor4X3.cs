/*
 * Extends the group assignment with a ratio Factor, so an instance carries RelatedObjects,
 * RelatedObjectsType, RelatingGroup and Factor. The factor is stored as given and is not applied
 * to anything here.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToGroupByFactor4X3 : IfcRelAssignsToGroup4X3
	{
		private PredefinedTypes.IfcRatioMeasure4X3 factor;

		[EntityAttribute]
		public PredefinedTypes.IfcRatioMeasure4X3 Factor
		{
			get
			{
				return this.factor;
			}
			set
			{
				this.factor = value;
			}
		}
	}
}
