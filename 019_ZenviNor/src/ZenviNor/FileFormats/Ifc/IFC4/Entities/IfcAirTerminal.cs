using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAirTerminal</strong><para>
	/// An air terminal indicates a point of air discharge into a room or an absorbing element of air from a room, usually associated with an <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminalBox4" />.
	/// <para>An air terminal may also represent the terminal end of an exhaust or return air system.</para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAirTerminal4 : IfcFlowTerminal4
	{
		private Nullable<IfcAirTerminalTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an air terminal element from which the type required may be set.
		/// </para></summary>
		/// <remarks><para>This should only be utilized whenever the instance of the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminal4" /> does not have a defining type (in which case, the predefined type is overridden by the type's enumeration). Otherwise, it is not necessary to be specified.</para><para>When the predefined type is not sufficient or applicable, an air terminal type object of USERDEFINED type should be assigned to express a more suitable air terminal type. In this case, a type is required in the attribute <see>
        /// <cref>IfcAirTerminal.ObjectType</cref>
        /// </see>.</para></remarks>
		[EntityAttribute]
		public Nullable<IfcAirTerminalTypeEnum4> PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	}
}
