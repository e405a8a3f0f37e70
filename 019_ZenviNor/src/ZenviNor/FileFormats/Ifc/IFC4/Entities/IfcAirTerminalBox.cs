using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAirTerminalBox</strong><para>
	/// A constant or variable air volume terminal with a reheat coil and regulating damper connected at the end of a supply air duct before a space inlet or air terminal, or at the inlet of an exhaust air duct.
	/// <para>An air terminal box regulates the volume of air through a supply or exhaust air duct. The air terminal box may, or may not, have a reheat coil associated with it.</para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAirTerminalBox4 : IfcFlowController4
	{
		private Nullable<IfcAirTerminalBoxTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an air terminal box from which the type required may be set.
		/// </para></summary>
		/// <remarks><para>This should only be utilized whenever the instance of the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminalBox4" /> does not have a defining type (in which case, the predefined type is overridden by the type's enumeration). Otherwise, it is not necessary to be specified.</para><para>When the predefined type is not sufficient or applicable, an air terminal box type object of USERDEFINED type should be assigned to express a more suitable air terminal box type. In this case, a type is required in the attribute <see>
        /// <cref>IfcAirTerminalBox.ObjectType</cref>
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
