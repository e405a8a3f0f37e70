using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcFeatureElementAddition4 : IfcFeatureElement4
	{
		private bool IsRelatedFeatureElement(IfcRelProjectsElement4 relation)
		{
			IfcFeatureElementAddition4 relatedFeatureElement = relation.RelatedFeatureElement;
			return relatedFeatureElement.Equals((object)this);
		}
	}
}
