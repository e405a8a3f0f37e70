using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcAnnotation : IfcProduct
{
	private bool IsContainedIn(IfcRelContainedInSpatialStructure relation)
	{
		if (relation.RelatedElements == null)
		{
			return false;
		}
		IfcCollection<IfcProduct> relatedElements = relation.RelatedElements;
		return relatedElements.Contains(this);
	}
}
