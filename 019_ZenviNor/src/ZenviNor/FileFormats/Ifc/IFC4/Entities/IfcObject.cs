using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract partial class IfcObject : Entities.IfcObjectDefinition, IIfcDefines, Interfaces.IIfcHasAssociations, Interfaces.IIfcHasPropertySets, IIfcEntity, IDrawingEntity
	{
		bool IsRelatedObjectOf(Entities.IfcRelDefinesByObject relation)
		{
			if (relation.RelatedObjects == null) return false;
			return relation.RelatedObjects.Contains(this);
		}
		bool IsRelatingObjectOf(Entities.IfcRelDefinesByObject relation)
		{
			if (relation.RelatingObject == null) return false;
			return relation.RelatingObject.Equals(this);
		}
		bool IsTypedBy(Entities.IfcRelDefinesByType relation)
		{
			if (relation.RelatedObjects == null) return false;
			return relation.RelatedObjects.Contains(this);
		}
		bool IsDefinedByProperties(Entities.IfcRelDefinesByProperties relation)
		{
			if (relation.RelatedObjects == null) return false;
			return relation.RelatedObjects.Contains(this);
		}

		Types.IfcLabel objectType;
		/// <summary>
		/// The type of the object occurrence, given as a label.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcLabel ObjectType
		{
			get
			{
				return objectType;
			}
			set
			{
				objectType = value;
			}
		}

	}
}
