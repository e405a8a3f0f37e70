using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> An offset curve is a two dimensional curve which defines all points at a given distance from a base curve in a defined direction.
	///</para>
	///<para>
	/// <b> HISTORY </b> New entity in IFC Release 2x
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// <b> BasisCurve: </b> The original curve which is offset by a defined distance to yield the resulting curve, see also <b> Distance </b>.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// 	<b> Distance: </b>The distance of the entity to the parent curve.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> SelfIntersect: </b> Defines whether the curve self intersects or not (true/false).
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOffsetCurve2D4 : IfcCurve4
	{
		private IfcCurve4 gayc;
		private IfcLengthMeasure4 gayd;
		private IfcLogical4 gaye;

		///<summary>
		///The original curve which is offset by a defined distance to yield the resulting curve, see also Distance.
		///</summary>
		///
		[EntityAttribute]
		public IfcCurve4 BasisCurve
		{
			get
			{
				
				return gayc;
			}
			set
			{
				gayc = value; 
			}
		}

		///<summary>
		///The distance of the entity to the parent curve.
		///</summary>
		///
		[EntityAttribute]
		public IfcLengthMeasure4 Distance
		{
			get
			{
				
				return gayd;
			}
			set
			{
				gayd = value; 
			}
		}

		///<summary>
		///Defines whether the curve self intersects or not (true/false).
		///</summary>
		///
		[EntityAttribute]
		public IfcLogical4 SelfIntersect
		{
			get
			{
				
				return gaye;
			}
			set
			{
				gaye = value; 
			}
		}
	}
}
