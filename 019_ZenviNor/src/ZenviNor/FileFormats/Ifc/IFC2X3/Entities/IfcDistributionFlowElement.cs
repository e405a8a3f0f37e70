using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Definition from IFC2X3: An IfcDistributionFlowElement is an active or passive element to which IfcRelFlowControlElements relationships are made.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDistributionFlowElement : IfcDistributionElement
	{
		private bool IsRelatingFlowElementOf(IfcRelFlowControlElements relation) {
			return relation.RelatingFlowElement != null && relation.RelatingFlowElement.Equals(this);
		}
	}
}
