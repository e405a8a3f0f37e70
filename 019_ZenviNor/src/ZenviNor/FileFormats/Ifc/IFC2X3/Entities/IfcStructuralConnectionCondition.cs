using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralConnectionCondition : IfcEntityBase
	{
		private IfcLabel name;

		[zkb]
		public IfcLabel Name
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
