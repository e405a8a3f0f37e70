using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcResource : IfcObject
	{
		private bool satisfiesResourceOfsSelections(IfcRelAssignsToResource resourceOfs)
		{
			return resourceOfs.RelatingResource != null && resourceOfs.RelatingResource.Equals(this);
		}
	}
}
