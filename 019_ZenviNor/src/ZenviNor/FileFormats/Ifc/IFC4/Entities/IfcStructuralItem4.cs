using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	abstract public class IfcStructuralItem4 : IfcProduct4 {
		#region Inverse Attributes
		/// <summary>
		/// Checks whether the given relationship assigns a structural activity to this structural item.
		/// </summary>
		private bool AssignedStructuralActivity(IfcRelConnectsStructuralActivity4 assignedStructuralActivity) {
			IfcRelConnectsStructuralActivity4 att0 = assignedStructuralActivity;
			if((att0.RelatingElement) != null) {
				IfcRelConnectsStructuralActivity4 att = assignedStructuralActivity;
				return  att.RelatingElement.Equals((object)this);
			}
			else {
				return false;
			}
		}
		#endregion
	}
}
