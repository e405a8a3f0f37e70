using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcVoidingFeature4 : IfcFeatureElementSubtraction4
	{
		private Ifc.IFC4.Types.IfcVoidingFeatureTypeEnum4? predefinedType;

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcVoidingFeatureTypeEnum4? PredefinedType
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
