using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcSIUnit
	/// </para>
	/// <para>
	/// ISO International System of Units.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcSIUnit2X3 : IfcNamedUnit2X3
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIPrefix2X3> fyxa;
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3> fyxb;

		/// <summary>
		/// The prefix to be applied for a single instance of an SI unit. This optional value is omitted for absence of a prefix.
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIPrefix2X3> Prefix
		{
			get
			{
				return fyxa;
			}
			set
			{
				fyxa = value;
			}
		}

		/// <summary>
		/// The unit to be applied to a single instance of a measurement.
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3> Name
		{
			get
			{
				return fyxb;
			}
			set
			{
				fyxb = value;
			}
		}
	}
}
