using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSectionProperties : IfcEntityBase
	{
		private IfcSectionTypeEnum? sectionType;
		private IfcProfileDef startProfile;
		private IfcProfileDef endProfile;
		[zkb]
		public IfcSectionTypeEnum? SectionType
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
		[zkb]
		public IfcProfileDef StartProfile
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
		[zkb]
		public IfcProfileDef EndProfile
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
