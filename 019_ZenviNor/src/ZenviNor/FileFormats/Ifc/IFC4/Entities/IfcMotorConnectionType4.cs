using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> Represents a coupling between an electric motor and a static device.
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// <b> PredefinedType: </b> Identifies the predefined types of a motorconnection element from which the type required may be set.
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMotorConnectionType4 : IfcEnergyConversionDeviceType4
	{
		private IfcMotorConnectionTypeEnum4? gaxb;

		///<summary>
		///Identifies the predefined types of a motorconnection element from which the type required may be set.
		///</summary>
		///
		[EntityAttribute]
		public IfcMotorConnectionTypeEnum4? PredefinedType
		{
			get
			{
				
				return gaxb;
			}
			set
			{
				gaxb = value; 
			}
		}
	}
}
