using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConversionBasedUnit: IfcNamedUnit
	{
		/// <summary>
		/// The name by which the unit may be known (such as foot, psf, or barrel).
		/// </summary>
		private IfcLabel _name;
		/// <summary>
		/// The conversion factor of the complex entity supertyped by the applied entity.
		/// </summary>
		private IfcMeasureWithUnit _conversionFactor;
		/// <summary>
		/// The name by which the unit may be known (such as foot, psf, or barrel).
		/// </summary>
		[IfcProperty]
		public IfcLabel Name 
		{ 
			get { return _name; }
			set { _name = (value);}
		}
		/// <summary>
		/// The conversion factor of the complex entity supertyped by the applied entity.
		/// </summary>
		[IfcProperty]
		public IfcMeasureWithUnit ConversionFactor 
		{ 
			get { return _conversionFactor; }
			set { _conversionFactor = (value);}
		}
		/// <summary>
		/// The inverse attributes enabling the use of referenced unit, unknown at the time of coding.
		/// </summary>
		private bool HasExternalReferenceTo(IfcExternalReferenceRelationship r)
		{
			return (r.RelatedResourceObjects != null) && (r.RelatedResourceObjects.Select<object>((IfcResourceObjectSelect o) => o.Value).Contains(this));
		}


	} // class IfcConversionBasedUnit
} // namespace
