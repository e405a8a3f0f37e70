using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
   [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSIUnit4X3 : IfcNamedUnit4X3
   {
		private IfcSIPrefix4X3? prefix;
		private IfcSIUnitName4X3? name;

		[EntityAttribute]
		public IfcSIPrefix4X3? Prefix
		{
			get
			{
				return prefix;
			}
			set
			{
				prefix = value;
			}
		}

		[EntityAttribute]
		public IfcSIUnitName4X3? Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
