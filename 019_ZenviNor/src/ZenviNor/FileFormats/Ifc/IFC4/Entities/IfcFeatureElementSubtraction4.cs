using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcFeatureElementSubtraction4 : IfcFeatureElement4
	{
		private bool IsRelatedOpeningElement(IfcRelVoidsElement4 relation)
		{
			IfcFeatureElementSubtraction4 relatedOpeningElement = relation.RelatedOpeningElement;
			return relatedOpeningElement.Equals((object)this);
		}
	}
}
