using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFaceSurface4 : IfcFace4
	{
		private IfcSurface4 faceSurface;

		private IfcBoolean4 sameSense;

		[EntityAttribute]
		public IfcSurface4 FaceSurface
		{
			get
			{
				return faceSurface;
			}
			set
			{
				faceSurface = value;
			}
		}

		[EntityAttribute]
		public IfcBoolean4 SameSense
		{
			get
			{
				return sameSense;
			}
			set
			{
				sameSense = value;
			}
		}
	}
}
