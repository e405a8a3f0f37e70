using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMaterialRelationship : Entities.IfcResourceLevelRelationship
	{
		public IfcMaterialRelationship()
			: base()
		{
		}
		IfcMaterial relatingMaterial;
		/// <summary>
		/// The material that is made up of the related materials.
		/// </summary>
		[FromParserAttribute]
		public IfcMaterial RelatingMaterial
		{
			get
			{
				return relatingMaterial; 
			}
			set
			{
				relatingMaterial = value; 
			}
		}

		IfcCollection<IfcMaterial> relatedMaterials;
		/// <summary>
		/// The constituent materials of the relating material.
		/// </summary>
		[FromParserAttribute]
		[TypeAttribute(type = typeof(IfcMaterial))]
		public IfcCollection<IfcMaterial> RelatedMaterials
		{
			get
			{
				return relatedMaterials; 
			}
			set
			{
				relatedMaterials = value; 
			}
		}

		Types.IfcLabel expression;
		/// <summary>
		/// An informal expression of the material relationship.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcLabel Expression
		{
			get
			{
				return expression; 
			}
			set
			{
				expression = value; 
			}
		}

	}
}
