using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>A tube bundle type defines the several commonly recognized kinds of tube bundle into which occurrences may be grouped.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTubeBundleType : IfcEnergyConversionDeviceType
	{
		private System.Nullable<IfcTubeBundleTypeEnum> predefinedType;

		/// <summary>Identifies the predefined types of a tube bundle type from which the type required may be set.</summary>
		[IfcProperty]
		public System.Nullable<IfcTubeBundleTypeEnum> PredefinedType
		{
			get { return this.predefinedType;}
			set { this.predefinedType = value; }
		}
	}
	
}
