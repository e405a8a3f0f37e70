using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyBoundedValue
	//SUBTYPE OF(IfcSimpleProperty)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertyBoundedValue : IfcSimpleProperty
	{
		#region Fields
		private Types.IfcValue _upperBoundValue;
		private Types.IfcValue _lowerBoundValue;
		private Types.IfcUnit _unit;
		private Types.IfcValue _setPointValue;
		#endregion

		#region Properties
		/// <summary>
		/// <para>Upper limiting bound that forms part of the limits for the actual value.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The optional upper value that limits the range of the property specification. Its value has to be a positive measure value, if the value
		/// of <see cref="IfcUnit"/> is used and denotes a measure with units.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcValue UpperBoundValue { get { return _upperBoundValue; } set { _upperBoundValue = value; } }
		/// <summary>
		/// <para>Lower limiting bound that forms part of the limits for the actual value.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The optional lower value that limits the range of the property specification. Its value has to be a positive measure value, if the value
		/// of <see cref="IfcUnit"/> is used and denotes a measure with units.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcValue LowerBoundValue { get { return _lowerBoundValue; } set { _lowerBoundValue = value; } }
		/// <summary>
		/// <para>Unit of the property with engineering units.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The engineering unit that is used. If not given, then SIUnits are used, as defined by the prefix, including Radians for plane angles, with an UnitType based on the value type of the nominal value.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcUnit Unit { get { return _unit; } set { _unit = value; } }
		/// <summary>
		/// <para>Optional set point the value shall match.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The optional set point value for the property that is limited by the lower and upper limiting bounds.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcValue SetPointValue { get { return _setPointValue; } set { _setPointValue = value; } }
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
