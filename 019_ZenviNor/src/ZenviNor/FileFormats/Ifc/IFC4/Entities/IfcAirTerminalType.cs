using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAirTerminalType</strong><para>
	/// The type of an <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminal4" />.
	/// </para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAirTerminalType4 : IfcFlowTerminalType4
	{
		private Nullable<IfcAirTerminalTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an air terminal type from which the type required may be set.
		/// </para></summary>
		/// <remarks><para>When the predefined type is not sufficient or applicable, an air terminal type object of USERDEFINED type should be assigned to express a more suitable air terminal type. In this case, a type is required in the attribute <see>
        /// <cref>IfcAirTerminalType.ObjectType</cref>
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
