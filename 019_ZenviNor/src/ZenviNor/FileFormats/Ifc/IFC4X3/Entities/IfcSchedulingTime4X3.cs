using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcSchedulingTime4X3 : IfcEntityBase
    {
		private IfcLabel4X3 name;

		private IfcDataOriginEnum4X3? dataOrigin;

		private IfcLabel4X3 userDefinedDataOrigin;

		[EntityAttribute]
		public IfcLabel4X3 Name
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

		[EntityAttribute]
		public IfcDataOriginEnum4X3? DataOrigin
		{
			get
			{
				return dataOrigin;
			}
			set
			{
				dataOrigin = value;
			}
		}

		[EntityAttribute]
		public IfcLabel4X3 UserDefinedDataOrigin
		{
			get
			{
				return userDefinedDataOrigin;
			}
			set
			{
				userDefinedDataOrigin = value;
			}
		}
	}
}
