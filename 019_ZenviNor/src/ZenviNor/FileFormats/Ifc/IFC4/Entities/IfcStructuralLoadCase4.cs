using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralLoadCase4 : IfcStructuralLoadGroup4 {
		private IfcCollection< IfcRatioMeasure4 > gbux;
		#region Properties
		/// <summary>
		/// Self weight coefficients of the load case.
		/// </summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcRatioMeasure4))]
		public IfcCollection< IfcRatioMeasure4 > SelfWeightCoefficients {
			get {
				return gbux;
			}
			set {
				gbux = value;
			}
		}
		#endregion
	}
}
