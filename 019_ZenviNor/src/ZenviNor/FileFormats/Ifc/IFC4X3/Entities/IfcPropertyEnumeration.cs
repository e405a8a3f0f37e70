using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyEnumeration
	//SUBTYPE OF(IfcPropertyAbstraction)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertyEnumeration : IfcPropertyAbstraction
	{
		#region Fields
		private Types.IfcLabel _name;
		private IfcCollection<Types.IfcValue> _enumerationValues;
		private Types.IfcUnit _unit;
		#endregion

		#region Properties
		/// <summary>
		/// <para>The name associated with the enumeration.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The name with the property enumeration, typically the common name of the property type to be provided.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcLabel Name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// <para>A list of one or more enumeration values that constitutes the enumeration rangeset.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The list of enumeration values provided with this enumeration. Each of the values has the value type of the value constituting the enumeration. Label strings are used for enumeration label, and real numbers for enumeration real values.</para>
		/// </summary>
		[IfcEntityAttribute]
		[MapList(ItemType = typeof(IfcValue))]
		public IfcCollection<Types.IfcValue> EnumerationValues { get { return _enumerationValues; } set { _enumerationValues = value; } }
		/// <summary>
		/// <para>The unit for the enumerated property with engineering units.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The unit provided with the enumeration, if the property is a property with engineering units.</para>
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
	}
}
