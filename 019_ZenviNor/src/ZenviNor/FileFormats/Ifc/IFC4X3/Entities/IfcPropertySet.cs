using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertySet
	//SUBTYPE OF(IfcPropertySetDefinition)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertySet : IfcPropertySetDefinition
	{
		#region Fields
		private IfcCollection<IfcProperty> _hasProperties;
		#endregion

		#region Properties
		/// <summary>
		/// <para>List of properties defined within this property set.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The set of properties (instances of <see cref="IfcProperty"/> or its subtypes) that are provided within this property set. Duplicate definitions of properties with the same property name are not allowed within a single <see cref="IfcPropertySet"/> instance.</para>
		/// </summary>
		[IfcEntityAttribute]
		[MapList(ItemType = typeof(IfcProperty))]
		public IfcCollection<IfcProperty> HasProperties { get { return _hasProperties; } set { _hasProperties = value; } }
		#endregion
	}
}
