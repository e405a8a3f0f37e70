using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertySetTemplate
	//SUBTYPE OF(IfcPropertyTemplateDefinition)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertySetTemplate : IfcPropertyTemplateDefinition
	{
		#region Fields
		private Nullable<IfcPropertySetTemplateTypeEnum> _templateType;
		private Types.IfcIdentifier _applicableEntity;
		private IfcCollection<IfcPropertyTemplate> _hasPropertyTemplates;
		#endregion

		#region Properties
		/// <summary>
		/// <para>Information whether this is a type or non-specific property set which will be used as occurrence of elements.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>Information whether this is a type or non-specific property set which will be used as occurrence of elements. Optional declaration, defaults to an occurrence of a property set.</para>
		/// </summary>
		[IfcEntityAttribute]
		public Nullable<IfcPropertySetTemplateTypeEnum> TemplateType { get { return _templateType; } set { _templateType = value; } }
		/// <summary>
		/// <para>Optional name of a class of entities to which the property set is to be applicable.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>Optional name of the type of element to which the set of properties is applicable. The name is given in the syntax as defined for instances of entity data type in the exchange structure (or in which ever physical representation format is used to implement the IFC specification). The name of the type of element is given in upper case letters.Use of the attribute is required if property sets are defined as type set, not occurrence set.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcIdentifier ApplicableEntity { get { return _applicableEntity; } set { _applicableEntity = value; } }
		/// <summary>
		/// <para>Properties defined within this property set.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The set of property templates that comprise the property set template.</para>
		/// </summary>
		[IfcEntityAttribute]
		[MapList(ItemType = typeof(IfcPropertyTemplate))]
		public IfcCollection<IfcPropertyTemplate> HasPropertyTemplates { get { return _hasPropertyTemplates; } set { _hasPropertyTemplates = value; } }
		#endregion

		#region REVERSE
		#endregion

		#region INVERSE
		private bool Inverse_DefinesOccurrence(IfcRelDefinesByTemplate relationship)
		{
			return relationship.RelatingTemplate != null && relationship.RelatingTemplate.Equals(this);
		}
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion

		#region IfcRoot
		#endregion
	}
}
