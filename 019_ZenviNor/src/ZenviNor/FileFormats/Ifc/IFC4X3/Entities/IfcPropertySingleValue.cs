using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertySingleValue
	//SUBTYPE OF(IfcSimpleProperty)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertySingleValue : IfcSimpleProperty
	{
		#region Fields
		private Types.IfcValue _nominalValue;
		private Types.IfcUnit _unit;
		#endregion

		#region Properties
		/// <summary>
		/// <para>Value of the property; can be set as input, can be calculated as output.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The value of the property.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcValue NominalValue { get { return _nominalValue; } set { _nominalValue = value; } }
		/// <summary>
		/// <para>Unit of the property.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The physical unit that could be provided in addition in case this property is provided with engineering units</para>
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

		#region IfcRoot 
		#endregion
	}
}
