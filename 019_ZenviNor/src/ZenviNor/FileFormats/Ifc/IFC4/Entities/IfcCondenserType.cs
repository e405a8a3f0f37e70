using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// IfcCondenserType defines a standardized type of condenser, which removes, or adds, heat energy from a cooling, or heating, circuit.
	/// HISTORY: IFC2x2 Addendum 1 New entity
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCondenserType : IfcEnergyConversionDeviceType
	{
		private IfcCondenserTypeEnum? predefinedType;
		
		///
		/// The attribute PredefinedType defines the standard type of condenser being used when representing the condenser element using this type.
		///
		[IfcEntityProperty]
		public IfcCondenserTypeEnum? PredefinedType 
		{
			get { return predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
