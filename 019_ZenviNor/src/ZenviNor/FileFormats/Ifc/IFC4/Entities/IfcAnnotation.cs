using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAnnotation</strong><para>
	/// This non-standard element serves as a container (entity) for all annotations, which are by themselves non-standard elements.
	/// </para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAnnotation4 : IfcProduct4
	{
		private bool IsContainedIn(IfcRelContainedInSpatialStructure4 relation)
		{
			if (relation.RelatedElements == null)
			{
				return false;
			}
			return relation.RelatedElements.Contains(this);
		}
	}
}
