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
	/// <b> PredefinedType: </b> Predefined generic types for a motorconnection that are specified in an enumeration.
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMotorConnection4 : IfcEnergyConversionDevice4
	{
		private IfcMotorConnectionTypeEnum4? gaxa;

		///<summary>
		///Predefined generic types for a motorconnection that are specified in an enumeration.
		///</summary>
		///
		[EntityAttribute]
		public IfcMotorConnectionTypeEnum4? PredefinedType
		{
			get
			{
				
				return gaxa;
			}
			set
			{
				gaxa = value; 
			}
		}
	}
}
