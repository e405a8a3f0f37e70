using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// IfcCompressorType defines a standardized type of compressor, which transforms gaseous or liquid fluid by reducing the volume occupied by the fluid and thereby increase the fluid pressure.
	/// HISTORY: IFC2x2 Addendum 1 New entity.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompressorType : IfcFlowMovingDeviceType
	{
		private IfcCompressorTypeEnum? predefinedType;
		
		///
		/// The attribute PredefinedType is used to provide the predefined types of IfcCompressorType if no IfcPropertySetDefinition is provided. If none, then leave UNSET.
		///
		[IfcEntityProperty]
		public IfcCompressorTypeEnum? PredefinedType 
		{
			get { return predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
