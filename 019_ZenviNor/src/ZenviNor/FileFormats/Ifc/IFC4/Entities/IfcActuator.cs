using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcActuator</strong><para>
	/// An actuator provides the output to a <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcController4" />. Actuators convert a control signal to a change of state of a physical variable (e.g. position, velocity, acceleration). Actuators are elements of distribution control systems. They are also referred to as regulators, or drives.
	/// <para>An Actuator can be referenced by a <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDistributionSystem4" />, but may also be a stand-alone control, only if referenced by a controlling element, e.g. <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSensor4" />.</para>
	/// <para>Dynamic behavior of an actuator element may be introduced by using a <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcActuatorType4" />, which may also contain and express a set of associated properties.</para></para></strong></summary>
	/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>An actuator provides the output to a controller. Actuators convert a control signal to a change of state of a physical variable (e.g. position, velocity, acceleration). Actuators are elements of distribation systems. They are also referred to as regulators, or drives.</para><para>An Actuator can be referenced by a distribution system, but may also be a stand-alone control, only if referenced by a controlling element, e.g. Sensor.</para><para>Dynamic behaviour of an actuator element may be introduced by using a ActuatorType. </para></para></remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcActuator4 : IfcDistributionControlElement4
	{
		private Nullable<IfcActuatorTypeEnum4> predefinedType;
		/// <summary>Interface description: <strong>PredefinedType</strong><para>
		/// Identifies the predefined types of an actuator from which the type required may be set.
		/// </para></summary>
		/// <remarks>
		/// <para>When the predefined type is not sufficient or applicable, an actuator type object of USERDEFINED type enumeration may be assigned to express a more suitable actuator type. </para><para>Pre-defined values of <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActuatorTypeEnum4" /> enumeration.<para><list type="bullet"><item><term>ELECTRICACTUATOR</term><description>An electrical actuator.</description></item> <item><term>HANDOPERATEDACTUATOR</term><description>An actuator operated by hand, e.g. a handle.</description></item> <item><term>HYDRAULICACTUATOR</term><description>A hydraulic actuator.</description></item> <item><term>PNEUMATICACTUATOR</term><description>A pneumatic actuator.</description></item> <item><term>THERMOSTATICACTUATOR</term><description>A thermostatic actuator.</description></item> <item><term>USERDEFINED</term><description>User defined actuator type, a type is required in the attribute <see>
        /// <cref>IfcActuator.ObjectType</cref>
        /// </see>.
        /// </description></item> <item><term>NOTDEFINED</term><description>Undefined actuator type.</description></item></list></para></para>
		/// </remarks>
		[EntityAttribute]
		public Nullable<IfcActuatorTypeEnum4> PredefinedType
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
