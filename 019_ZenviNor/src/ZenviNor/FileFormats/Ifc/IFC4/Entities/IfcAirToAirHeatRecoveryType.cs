using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAirToAirHeatRecoveryType</strong><para>
	/// The type object of a <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirToAirHeatRecovery4" />.
	/// </para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAirToAirHeatRecoveryType4 : IfcEnergyConversionDeviceType4
	{
		private Nullable<IfcAirToAirHeatRecoveryTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an air to air recovery type from which the type required may be set.
		/// </para></summary>
		/// <remarks>
		/// <para>In this case, a type is required in the attribute <see>
        /// <cref>IfcAirToAirHeatRecoveryType.ElementType</cref>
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
