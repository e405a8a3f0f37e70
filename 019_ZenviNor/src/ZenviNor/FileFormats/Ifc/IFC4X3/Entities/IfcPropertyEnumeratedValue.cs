using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyEnumeratedValue
	//SUBTYPE OF(IfcSimpleProperty)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertyEnumeratedValue : IfcSimpleProperty
	{
		#region Fields
		private IfcCollection<Types.IfcValue> _enumerationValues;
		private IfcPropertyEnumeration _enumerationReference;
		#endregion

		#region Properties
		/// <summary>
		/// <para>A list of one or more enumeration values that constitute the enumerated value of the property.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The values for the enumerated property. If the optional enumeration reference is given, then the list of values may be any subset of the possible set given by the reference.</para>
		/// </summary>
		[IfcEntityAttribute]
		[MapList(ItemType = typeof(IfcValue))]
		public IfcCollection<Types.IfcValue> EnumerationValues { get { return _enumerationValues; } set { _enumerationValues = value; } }
		/// <summary>
		/// <para>An optional reference to the enumeration from which the enumeration values in the list are taken from.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>An optional reference to an enumeration that provides the allowed values for the value list of this instance. The number of values provided in the attribute EnumerationValues must not exceed the number of values as given by the referenced EnumerationType.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcPropertyEnumeration EnumerationReference { get { return _enumerationReference; } set { _enumerationReference = value; } }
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
