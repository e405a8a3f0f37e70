/*
 * Template describing a complex property through a usage label, a template kind and a collection
 * of child templates. Because this class is itself an IfcPropertyTemplate, the child templates may
 * also be complex templates and so form a tree.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcComplexPropertyTemplate : IfcPropertyTemplate
	{
		Types.IfcLabel usageName;
		/// <summary>
		/// Nullable, so an unset template kind reads as null rather than as the enum's first
		/// member.
		/// </summary>
		Types.IfcComplexPropertyTemplateTypeEnum? templateType;
		IfcCollection<IfcPropertyTemplate> hasPropertyTemplates;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcLabel UsageName { get { return usageName; } set { usageName = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcComplexPropertyTemplateTypeEnum? TemplateType { get { return templateType; } set { templateType = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		[global::ZenviNor.FileFormats.Ifc.IfcCollectionItem(ItemType = typeof(IfcPropertyTemplate))]
		public IfcCollection<IfcPropertyTemplate> HasPropertyTemplates { get { return hasPropertyTemplates; } set { hasPropertyTemplates = value; } }
	}
}
