using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSectionProperties4X3 : IfcPreDefinedProperties4X3
    {
		private IfcSectionTypeEnum4X3? sectionType;

		private IfcProfileDef4X3 startProfile;

		private IfcProfileDef4X3 endProfile;

		[EntityAttribute]
		public IfcSectionTypeEnum4X3? SectionType
		{
			get
			{
				return sectionType;
			}
			set
			{
				sectionType = value;
			}
		}

		[EntityAttribute]
		public IfcProfileDef4X3 StartProfile
		{
			get
			{
				return startProfile;
			}
			set
			{
				startProfile = value;
			}
		}

		[EntityAttribute]
		public IfcProfileDef4X3 EndProfile
		{
			get
			{
				return endProfile;
			}
			set
			{
				endProfile = value;
			}
		}
	}
}
