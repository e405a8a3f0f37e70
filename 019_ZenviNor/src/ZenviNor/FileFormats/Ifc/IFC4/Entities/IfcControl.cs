using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcControl: IfcObject
	{
		/// <summary>
		/// Identification (or code) number for a control, such as might be used in cost scheduling and accounting for a cost item. This Identification may be the code for activity item or work package, or a code that identifies a cost center, or a cost item.
		/// </summary>
		private IfcIdentifier _identification;
		/// <summary>
		/// Identification (or code) number for a control, such as might be used in cost scheduling and accounting for a cost item. This Identification may be the code for activity item or work package, or a code that identifies a cost center, or a cost item.
		/// </summary>
		[IfcProperty]
		public IfcIdentifier Identification 
		{ 
			get { return _identification; }
			set { _identification = (value);}
		}
		/// <summary>
		/// The inverse attribute enabling the objects assigned to a control item. It provides the control information used for scheduling and cost management.
		/// </summary>
		private bool Controls(IfcRelAssignsToControl r)
		{
			return (r.RelatingControl != null) && (r.RelatingControl.Equals(this));
		}


	} // class IfcControl
} // namespace
