using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcExtrudedAreaSolidTapered4 : IfcExtrudedAreaSolid4
	{
		private IfcProfileDef4 endSweptArea;

		[EntityAttribute]
		public IfcProfileDef4 EndSweptArea
		{
			get
			{
				return endSweptArea;
			}
			set
			{
				endSweptArea = value;
			}
		}
	}
}
