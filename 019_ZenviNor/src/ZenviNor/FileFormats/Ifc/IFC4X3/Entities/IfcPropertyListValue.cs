using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyListValue
	//SUBTYPE OF(IfcSimpleProperty)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertyListValue : IfcSimpleProperty
	{
		#region Fields
		private IfcCollection<Types.IfcValue> _listValues;
		private Types.IfcUnit _unit;
		#endregion

		#region Properties
		/// <summary>
		/// <para>A list list instances of values that are provided as the property object value.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The list of values provided as the property values as one property object.</para>
		/// </summary>
		[IfcEntityAttribute]
		[MapList(ItemType = typeof(IfcValue))]
		public IfcCollection<Types.IfcValue> ListValues { get { return _listValues; } set { _listValues = value; } }
		/// <summary>
		/// <para>Unit of the property.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The physical unit that could be provided in addition in case this property is provided with engineering units. The specific value field identifies the unit type of the elements in the list.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcUnit Unit { get { return _unit; } set { _unit = value; } }
		#endregion

		#region REVERSE
		#endregion

		#region INVERSE
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion

		#region ENTITY METHODS
		#endregion

		#region IfcRoot 
		#endregion
	}
}
