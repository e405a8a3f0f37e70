using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using System;
	using System.Linq;
	using ZenviNor.FileFormats.Ifc.IFC4;
	// ReSharper disable RedundantNameQualifier

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", @"1.0.0.0")]
	public abstract class IfcObjectDefinition : IfcRoot, IGlobalIdProvider, IIfcObjectDefinition, IIfcEntity, IDrawingEntity
	{
		string IGlobalIdProvider.GetGlobalId() { return GlobalId.Value; }
		private bool IsDefinedBy(IfcRelAssigns r) { if (r.RelatedObjects == null) return false; return r.RelatedObjects.Contains(this); }
		private bool IsNestedBy(IfcRelNests r) { if (r.RelatedObjects == null) return false; return r.RelatedObjects.Contains(this); }
		private bool DoesNest(IfcRelNests r) { if (r.RelatingObject == null) return false; return r.RelatingObject.Equals(this); }
		private bool DeclaresObject(IfcRelDeclares r) { if (r.RelatedDefinitions == null) return false; return r.RelatedDefinitions.Select(x => x.Value).Contains(this); }
		private bool IsParent(IfcRelAggregates r) { if (r.RelatingObject == null) return false; return r.RelatingObject.Equals(this); }
		private bool IsComponentOf(IfcRelAggregates r) { if (r.RelatedObjects == null) return false; return r.RelatedObjects.Contains(this); }
		private bool AssociatesDocument(IfcRelAssociates r) { if (r.RelatedObjects == null) return false; return r.RelatedObjects.Select(x => x.Value).Contains(this); }
	}
}
