using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// A gas terminal is the interface point between the gas flow and the surrounding, including burners, gas lamps.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// This subtype of IfcFlowTerminalType is used as a particular type definition within gas systems.
	/// The subtype IfcGasTerminalType is used to define gas terminals so they are valid for each occurrence of IfcFlowTerminal, if not further specified in attribute PredefinedType.
	/// HISTORY New entity in IFC Release 2x2
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGasTerminalType2X3 : IfcFlowTerminalType2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// Identifies the predefined types of a gas terminal element from which the type required may be set.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Identifies the predefined types of a gas terminal element from which the type required may be set.
		/// </para>
		/// </value>
		[EntityAttribute]
		public System.Nullable<IfcGasTerminalTypeEnum2X3> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}

			set
			{
				this.predefinedType = value;
			}
		}
		#endregion

		private System.Nullable<IfcGasTerminalTypeEnum2X3> predefinedType;
	}
}
