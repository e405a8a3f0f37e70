using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-txt">The system furniture element defines a component of a modular furniture system.
  /// <br>The system furniture element inherits from <code><a href="#IfcFurnishingElement">IfcFurnishingElement</a></code>.</div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcsharedfacilitieselements/lexical/ifcsystemfurnitureelement.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSystemFurnitureElement : IfcFurnishingElement
	{
		#region Fields
		private Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSystemFurnitureElementTypeEnum> predefinedType;
		#endregion
		
		#region Properties
		/// <summary>
		/// <div class="s-name">PredefinedType</div>
		/// <div class="s-txt">Identifies the predefined types of a system furniture element from which the type required may be set.
		/// </div>
		/// </summary>
		[IfcPersistedProperty]
		public Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSystemFurnitureElementTypeEnum> PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
		#endregion
	}
}
