using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// An IfcSpaceHeater terminal unit is used to heat spaces by transmitting convective and natural heat.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpaceHeater : IfcFlowTerminal
	{
		#region Fields

		private System.Nullable<IfcSpaceHeaterTypeEnum> predefinedType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Predefined generic types for a space heater that are specific to the vocabulary given in this Specification. The attribute PredefinedType might be overridden in any IfcSpaceHeater subtype. 
		/// </summary>
		public System.Nullable<IfcSpaceHeaterTypeEnum> PredefinedType
		{
			get { return predefinedType; }
			set
			{
				predefinedType = value;
			}
		}

		#endregion Properties
	}
}
