using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	abstract public class IfcStructuralLoad4 : IfcEntityBase {
		private IfcLabel4 gbuw;
		#region Properties
		/// <summary>
		/// Optional name of the structural load.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLabel4 Name {
			get {
				return gbuw;
			}
			set {
				gbuw = value;
			}
		}
		#endregion
	}
}
