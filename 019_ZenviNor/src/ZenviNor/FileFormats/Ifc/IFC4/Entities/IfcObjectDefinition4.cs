using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> An object that is either a type or an occurrence.
	///</para>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcObjectDefinition4 : IfcRoot4, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
	{
		string IIfcNamed.GetGlobalId()
		{
			return GlobalId.Value;
		}

		private bool IsRelatedObjectOf(IfcRelAssigns4 relation)
		{
			if (relation.RelatedObjects == null)
			{
				return false;
			}

			return relation.RelatedObjects.Contains(this);
		}

		private bool IsRelatedObjectOf(IfcRelNests4 relation)
		{
			if (relation.RelatedObjects == null)
			{
				return false;
			}

			return relation.RelatedObjects.Contains(this);
		}

		private bool IsRelatingObjectOf(IfcRelNests4 relation)
		{
			if (object.ReferenceEquals(relation.RelatingObject, null))
			{
				return false;
			}

			return relation.RelatingObject.Equals(this);
		}

		private bool IsRelatedDefinitionOf(IfcRelDeclares4 relation)
		{
			if (relation.RelatedDefinitions != null)
			{
				return relation.RelatedDefinitions.Select<object>(definition => definition.Value).Contains(this);
			}

			return false;
		}

		private bool IsRelatingObjectOf(IfcRelAggregates4 relation)
		{
			if (object.ReferenceEquals(relation.RelatingObject, null))
			{
				return false;
			}

			return relation.RelatingObject.Equals(this);
		}

		private bool IsRelatedObjectOf(IfcRelAggregates4 relation)
		{
			if (relation.RelatedObjects == null)
			{
				return false;
			}

			return relation.RelatedObjects.Contains(this);
		}

		private bool IsRelatedObjectOf(IfcRelAssociates4 relation)
		{
			if (relation.RelatedObjects != null)
			{
				return relation.RelatedObjects.Select<object>(definition => definition.Value).Contains(this);
			}

			return false;
		}
	}
}
