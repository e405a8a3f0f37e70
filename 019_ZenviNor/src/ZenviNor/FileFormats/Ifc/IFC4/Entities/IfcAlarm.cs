using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAlarm</strong><para>
	/// The alarm element indicates a warning device in a building services system.
	/// <para>Type specific information regarding characteristics or performance of the element is given in a Property Set.</para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAlarm4 : IfcDistributionControlElement4
	{
		private Nullable<IfcAlarmTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an alarm from which the type required may be set.
		/// </para></summary>
		/// <remarks>
		/// <para>This should only be utilized whenever the instance of the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAlarm4" /> does not have a defining type (in which case, the predefined type is overridden by the type's enumeration). Otherwise, it is not necessary to be specified.</para><para>When the predefined type is not sufficient or applicable, an alarm type object of USERDEFINED type should be assigned to express a more suitable alarm type. In this case, a type is required in the attribute <see>
        /// <cref>IfcAlarm.ObjectType</cref>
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
