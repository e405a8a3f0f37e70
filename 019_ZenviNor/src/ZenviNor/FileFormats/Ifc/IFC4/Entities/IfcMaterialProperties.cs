using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMaterialProperties : Entities.IfcExtendedProperties
	{
		public IfcMaterialProperties()
			: base()
		{
		}
		IfcMaterialDefinition material;
		/// <summary>
		/// The material which is described by the material properties.
		/// </summary>
		[FromParserAttribute]
		public IfcMaterialDefinition Material
		{
			get
			{
				return material; 
			}
			set
			{
				material = value; 
			}
		}

	}
}
