using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAirTerminalBoxType</strong><para>
	/// The type object defining air terminal boxes.
	/// </para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAirTerminalBoxType4 : IfcFlowControllerType4
	{
		private Nullable<IfcAirTerminalBoxTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an air terminal box type from which the type required may be set.
		/// </para></summary>
		/// <remarks><para>When the predefined type is not sufficient or applicable, an air terminal box type object of USERDEFINED type should be assigned to express a more suitable air terminal box type. In this case, a type is required in the attribute <see>
        /// <cref>IfcAirTerminalBoxType.ElementType</cref>
        /// </see>.</para></remarks>
		[EntityAttribute]
		public Nullable<IfcAirTerminalBoxTypeEnum4> PredefinedType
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
