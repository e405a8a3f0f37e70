using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcLaborResource : IfcConstructionResource
	{
		
		private IfcText _skillSet;
		
		[EntityAttributeAttribute]
		public IfcText SkillSet
		{
			get
			{
				return _skillSet;
			}
			set
			{
				_skillSet = value;
			}
		}
	}
} 
