using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// A compressor applies mechanical work to a pneumatic or a refrigerant flow by means of internal moving parts, in order to reduce the volume occupied by the fluid and thereby increase its pressure.
	/// NOTE IfcCompressor uses the inherited relationship IfcRelAssignsToProduct to indicate the instances of IfcDistributionSystem that a given IfcCompressor is a member of.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompressor : IfcFlowMovingDevice
	{
		private IfcCompressorTypeEnum? predefinedType;
		
		///
		/// Identifies the predefined types of a compressor element.
		///
		[IfcEntityProperty]
		public IfcCompressorTypeEnum? PredefinedType 
		{
			get { return predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
