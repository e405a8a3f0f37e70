using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAirToAirHeatRecovery</strong><para>
	/// A heat recovery unit is a device to recover heat from an air stream. The heat recovery unit may contain an active control of the operation of the unit with regards to speed of rotation, etc.
	/// </para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAirToAirHeatRecovery4 : IfcEnergyConversionDevice4
	{
		private Nullable<IfcAirToAirHeatRecoveryTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an energy conversion device from which the type required may be set.
		/// </para></summary>
		/// <remarks>
		/// <para>This should only be utilized whenever the instance of the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEnergyConversionDevice4" /> does not have a defining type (in which case, the predefined type is overridden by the type's enumeration). Otherwise, it is not necessary to be specified.</para><para>When the predefined type is not sufficient or applicable, an energy conversion device type of USERDEFINED type should be assigned to express a more suitable energy conversion device type. In this case, a type is required in the attribute <see>
        /// <cref>IfcEnergyConversionDevice.ObjectType</cref>
        /// </see>.</para></remarks>
		[EntityAttribute]
		public Nullable<IfcAirToAirHeatRecoveryTypeEnum4> PredefinedType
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
