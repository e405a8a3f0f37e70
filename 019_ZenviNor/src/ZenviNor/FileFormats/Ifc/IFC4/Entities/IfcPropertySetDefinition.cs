using System;
using System.Linq;
//CS USE IFC4.Entities.IfcRelDefinesByProperties
//CS USE IFC4.Entities.IfcRelDefinesByTemplate
//CS USE IFC4.Entities.IfcTypeObject
//CS USE IFC4.Types.IfcPropertySetDefinitionSelect
//CS GEN IFC4.Entities.IfcPropertySetDefinition

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Super class for <see cref="IfcPropertySet"/> and <see cref="IfcPropertySetTemplate"/>, which define the properties relationship <see cref="IfcRelDefinesByProperties"/>
	/// </summary>
	/// <remarks>
	/// <para>HISTORY: New entity in IFC Release 2x.</para>
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPropertySetDefinition : IfcPropertyDefinition
	{
		private bool IFCTypeObject(IfcTypeObject refEntity)
		{
			if (refEntity.HasPropertySets!=null)
			{
				return refEntity.HasPropertySets.Contains(this);
			}
			return false;
		}
		private bool IFCRelDefinesByTemplate(IfcRelDefinesByTemplate refEntity)
		{
			if (refEntity.RelatedPropertySets!=null)
			{
				return refEntity.RelatedPropertySets.Contains(this);
			}
			return false;
		}
		private bool IFCRelDefinesByProperties(IfcRelDefinesByProperties refEntity)
		{
			if (refEntity.RelatingPropertyDefinition!=null)
			{
				return refEntity.RelatingPropertyDefinition.Equals(this);
			}
			return false;
		}
	}
}
