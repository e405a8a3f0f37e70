using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralConnectionCondition : IfcEntityBase
	{
		private IfcLabel name;

		[zkb]
		public IfcLabel Name
		{
			get { return name;}
			set { name = value;}
		}
	}
}
