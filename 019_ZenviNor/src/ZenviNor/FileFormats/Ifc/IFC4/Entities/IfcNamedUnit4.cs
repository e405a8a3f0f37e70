using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> A unit of measure defined by type and the powers of the base units. Units of measure are used to express the magnitude of a quantity.
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// <b>Dimensions:</b> Index in dimension table for base units of measure.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b>UnitType:</b> The kind of unit to be used for a measure. The unit type is specified by an enumerated value. 
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcNamedUnit4 : IfcEntityBase
	{
		private IfcDimensionalExponents4 gaxc;
		private IfcUnitEnum4? gaxd;

		///<summary>
		///<para>
		///<b> Constituting Attribute: </b> Index in dimension table for base units of measure.
		///</para>
		///<para>
		///<b> EXPRESS Specification: </b> 
		///<code>
		/// <br />(*	IfcNamedUnit.Dimensions : IfcDimensionalExponents; *) 
		///</code>
		///</para>
		///</summary>
		[EntityAttribute]
		public IfcDimensionalExponents4 Dimensions
		{
			get
			{
				
				return gaxc;
			}
			set
			{
				gaxc = value; 
			}
		}

		///<summary>
		///<para>
		///<b> Constituting Attribute: </b> The kind of unit to be used for a measure. The unit type is specified by an enumerated value.
		///</para>
		///<para>
		///<b> EXPRESS Specification: </b> 
		///<code>
		/// <br />(*	IfcNamedUnit.UnitType : IfcUnitEnum; *) 
		///</code>
		///</para>
		///</summary>
		[EntityAttribute]
		public IfcUnitEnum4? UnitType
		{
			get
			{
				
				return gaxd;
			}
			set
			{
				gaxd = value; 
			}
		}
	}
}
