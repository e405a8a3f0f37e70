using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcContext: IfcObjectDefinition
	{
		/// <summary>
		/// Optional definition of a specific type, template or style, that has been applied to the related objects. This is more read-only for information transfer and query. It is to be used instead of as well as in addition to, but not inconsistently to, an assignment of type.
		/// </summary>
		private IfcLabel _objectType;
		/// <summary>
		/// User-defined long name for the spatial structure element.
		/// </summary>
		private IfcLabel _longName;
		/// <summary>
		/// Optional description of the construction or installation phase as used within the construction schedule. It might indicate the phasing of an construction project, e.g. "Inventory Entry".
		/// </summary>
		private IfcLabel _phase;
		/// <summary>
		/// Representation contexts, used for the geometric representation, referenced by all geometric representations of objects within this context.
		/// </summary>
		private IfcCollection<IfcRepresentationContext> _representationContexts;
		/// <summary>
		/// Units that are used for the geometric represenation and further measure defintions, defined for the context. If these units are not assigned, then the project units as defined at the IfcProject shall be used.
		/// </summary>
		private IfcUnitAssignment _unitsInContext;
		/// <summary>
		/// Optional definition of a specific type, template or style, that has been applied to the related objects. This is more read-only for information transfer and query. It is to be used instead of as well as in addition to, but not inconsistently to, an assignment of type.
		/// </summary>
		[IfcProperty]
		public IfcLabel ObjectType 
		{ 
			get { return _objectType; }
			set { _objectType = (value);}
		}
		/// <summary>
		/// User-defined long name for the spatial structure element.
		/// </summary>
		[IfcProperty]
		public IfcLabel LongName 
		{ 
			get { return _longName; }
			set { _longName = (value);}
		}
		/// <summary>
		/// Optional description of the construction or installation phase as used within the construction schedule. It might indicate the phasing of an construction project, e.g. "Inventory Entry".
		/// </summary>
		[IfcProperty]
		public IfcLabel Phase 
		{ 
			get { return _phase; }
			set { _phase = (value);}
		}
		/// <summary>
		/// Representation contexts, used for the geometric representation, referenced by all geometric representations of objects within this context.
		/// </summary>
		[IfcProperty]
		[IfcCollectionItem(ItemType = typeof(IfcRepresentationContext))]
		public IfcCollection<IfcRepresentationContext> RepresentationContexts 
		{ 
			get { return _representationContexts; }
			set { _representationContexts = (value);}
		}
		/// <summary>
		/// Units that are used for the geometric represenation and further measure defintions, defined for the context. If these units are not assigned, then the project units as defined at the IfcProject shall be used.
		/// </summary>
		[IfcProperty]
		public IfcUnitAssignment UnitsInContext 
		{ 
			get { return _unitsInContext; }
			set { _unitsInContext = (value);}
		}
		/// <summary>
		/// The inverse attribute enabling the use of IfcPropertySet and in this case of IfcRelDefinesByProperties.
		/// </summary>
		private bool DefinesProperties(IfcRelDefinesByProperties r)
		{
			return (r.RelatedObjects != null) && (r.RelatedObjects.Contains(this));
		}

		/// <summary>
		/// The inverse attribute enabling the use of this entity to define data through implementing the IfcLibraryDeclaration subtype.
		/// </summary>
		private bool Declares(IfcRelDeclares r)
		{
			return (r.RelatingContext != null) && (r.RelatingContext.Equals(this));
		}


	} // class IfcContext
} // namespace
