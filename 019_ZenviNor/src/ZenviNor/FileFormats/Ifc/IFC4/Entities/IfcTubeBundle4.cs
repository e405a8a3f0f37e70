using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcTubeBundle4 : IfcEnergyConversionDevice4
	{
		#region Attributes

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTubeBundleTypeEnum4? predefinedType;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTubeBundleTypeEnum4? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
		#endregion
	}
}
