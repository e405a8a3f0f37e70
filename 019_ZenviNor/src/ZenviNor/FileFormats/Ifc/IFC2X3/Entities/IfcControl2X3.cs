using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcControl2X3 : IfcObject2X3
	{
		private bool ShouldSerializeControlsObjectOccurrences(IfcRelAssignsToControl2X3 o)
		{
			if (o.RelatingControl != null)
			{
				return o.RelatingControl.Equals(this);
			}
			return false;
		}
	}
}
