using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAlarmType</strong><para>
	/// A type definition for an alarm.
	/// <para>Dynamic behavior of the alarm may be defined using this entity type.</para>
	/// <para>Performance may be defined using the property <strong>Pset_AlarmTypeCommon</strong>.</para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAlarmType4 : IfcDistributionControlElementType4
	{
		private Nullable<IfcAlarmTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an alarm from which the type required may be set.
		/// </para></summary>
		/// <remarks>
		/// <para>When the predefined type is not sufficient or applicable, an alarm type object of USERDEFINED type should be assigned to express a more suitable alarm type. In this case, a type is required in the attribute <see>
        /// <cref>IfcAlarmType.ObjectType</cref>
        /// </see>.</para></remarks>
		[EntityAttribute]
		public Nullable<IfcAlarmTypeEnum4> PredefinedType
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
