using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-txt">An <code>IfcSystem</code> groups elements that serve a common purpose. It may be related to the spatial structure elements it serves, see <code><a href="#IfcRelServicesBuildings">IfcRelServicesBuildings</a></code>, and be referenced in spatial structures, see <code><a href="#IfcRelReferencedInSpatialStructure">IfcRelReferencedInSpatialStructure</a></code>.</div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcproductextension/lexical/ifcsystem.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSystem : IfcGroup
	{
		#region Methods
		private bool IsRelatingSystemOf(IfcRelServicesBuildings relation)
		{
			if (relation.RelatingSystem != null)
				return relation.RelatingSystem.Equals(this);
			return false;
		}
		private bool IsReferencedBy(IfcRelReferencedInSpatialStructure relation)
		{
			if (relation.RelatedElements != null)
				return relation.RelatedElements.Select<object>(element => element.Value).Contains(this);
			return false;
		}
		#endregion
	}
}
