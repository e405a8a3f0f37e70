using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralLoadConfiguration4 : IfcStructuralLoad4 {
		private IfcCollection< IfcStructuralLoadOrResult4 > gbuy;
		private IfcCollection2D< IfcLengthMeasure4 > gbuz;
		#region Properties
		/// <summary>
		/// A list of load values of the configuration.
		/// </summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcStructuralLoadOrResult4))]
		public IfcCollection< IfcStructuralLoadOrResult4 > Values {
			get {
				return gbuy;
			}
			set {
				gbuy = value;
			}
		}
		/// <summary>
		/// A two-dimensional list of positional values for the load values.
		/// </summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcLengthMeasure4))]
		public IfcCollection2D< IfcLengthMeasure4 > Locations {
			get {
				return gbuz;
			}
			set {
				gbuz = value;
			}
		}
		#endregion
	}
}
