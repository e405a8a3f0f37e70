using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcContextDependentUnit: IfcNamedUnit
	{
		/// <summary>
		/// The name by which the unit may be known (such as day, year, week, tog, or clo).
		/// </summary>
		private IfcLabel _name;
		/// <summary>
		/// The name by which the unit may be known (such as day, year, week, tog, or clo).
		/// </summary>
		[IfcProperty]
		public IfcLabel Name 
		{ 
			get { return _name; }
			set { _name = (value);}
		}
		/// <summary>
		/// The inverse attributes enabling the use of referenced unit, unknown at the time of coding.
		/// </summary>
		private bool HasExternalReferenceTo(IfcExternalReferenceRelationship r)
		{
			return (r.RelatedResourceObjects != null) && (r.RelatedResourceObjects.Select<object>((IfcResourceObjectSelect o) => o.Value).Contains(this));
		}


	} // class IfcContextDependentUnit
} // namespace
