using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// A condenser supplies, or removes, heat energy, by means of changing the pressure in pipes carrying contained refrigerant.
	/// NOTE IfcCondenser uses the inherited relationship IfcRelAssignsToProduct to indicate the instances of IfcDistributionSystem that a given IfcCondenser is a part of.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCondenser : IfcEnergyConversionDevice
	{
		private IfcCondenserTypeEnum? predefinedType;
		
		///
		/// Identifies the predefined types of a condenser from which the type required may be set.
		///
		[IfcEntityProperty]
		public IfcCondenserTypeEnum? PredefinedType 
		{
			get { return predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
