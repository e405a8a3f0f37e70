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
	public class IfcChillerType : IfcEnergyConversionDeviceType
	{
		#region Fields
		private System.Nullable<IfcChillerTypeEnum> predefinedType = default(System.Nullable<IfcChillerTypeEnum>);
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public System.Nullable<IfcChillerTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
