using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGroup4X3 : IfcObject4X3
	{
		private bool IsRelatingGroupOf(IfcRelAssignsToGroup4X3 relation)
		{
			if (relation.RelatingGroup != null)
			{
				if (relation.RelatingGroup.Equals(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private bool IsReferencedIn(IfcRelReferencedInSpatialStructure4X3 relation)
		{
			if (relation.RelatedElements != null)
			{
				return relation.RelatedElements.Select<object>((IfcSpatialReferenceSelect4X3 underlyingObject) => underlyingObject.Value).Contains(this);
			}
			return false;
		}
	}
}
