using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCoilType : IfcEnergyConversionDeviceType
	{
		#region Fields
		private System.Nullable<IfcCoilTypeEnum> predefinedType = default(System.Nullable<IfcCoilTypeEnum>);
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public System.Nullable<IfcCoilTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
