/*
 * Assigns the inherited related objects to a process and records a quantity. RelatingProcess takes
 * a select type, so it can hold whichever kinds that select allows, while QuantityInProcess is a
 * measure with a unit. Neither setter checks or links the two.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToProcess4X3 : IfcRelAssigns4X3
	{
		private PredefinedTypes.IfcProcessSelect4X3 relatingProcess;
		private IfcMeasureWithUnit4X3 quantityInProcess;

		[EntityAttribute]
		public PredefinedTypes.IfcProcessSelect4X3 RelatingProcess
		{
			get
			{
				return this.relatingProcess;
			}
			set
			{
				this.relatingProcess = value;
			}
		}

		[EntityAttribute]
		public IfcMeasureWithUnit4X3 QuantityInProcess
		{
			get
			{
				return this.quantityInProcess;
			}
			set
			{
				this.quantityInProcess = value;
			}
		}
	}
}
