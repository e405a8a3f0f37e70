/*
 * The type-level counterpart of IfcBurner4. It shares IfcBurnerTypeEnum4 with that class, so an
 * occurrence and its type can carry the same predefined value. An unassigned value stays null.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBurnerType4 : IfcEnergyConversionDeviceType4
	{
		private IfcBurnerTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcBurnerTypeEnum4? PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	}
}
