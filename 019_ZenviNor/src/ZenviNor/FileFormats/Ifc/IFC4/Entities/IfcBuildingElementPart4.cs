/*
 * Represents an IFC4 building element part. It is an element component whose only added data is an
 * optional predefined type, which stays null until set and can be cleared by assigning null.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBuildingElementPart4 : IfcElementComponent4
	{
		private IfcBuildingElementPartTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcBuildingElementPartTypeEnum4? PredefinedType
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
