using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	abstract public class IfcStructuralConnectionCondition4 : IfcEntityBase {
		private IfcLabel4 gbuo;
		#region Properties
		/// <summary>
		/// Optional name of the structural connection condition.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLabel4 Name {
			get {
				return gbuo;
			}
			set {
				gbuo = value;
			}
		}
		#endregion
	}
}
