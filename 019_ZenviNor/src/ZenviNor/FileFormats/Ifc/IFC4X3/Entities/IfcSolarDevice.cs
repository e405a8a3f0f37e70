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
	/// The IfcSolarDevice provides the means for converting solar radiation into usable energy, such as a solar thermal device or photovoltaic panel.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSolarDevice : IfcEnergyConversionDevice
	{
		#region Fields

		private System.Nullable<IfcSolarDeviceTypeEnum> predefinedType;

		#endregion Fields

		#region Properties

		/// <summary>
		///  Predefined generic types for a solar device that are specific to the vocabulary given in this Specification. The attribute PredefinedType might be overridden in any IfcSolarDevice subtype.
		/// </summary>
		public System.Nullable<IfcSolarDeviceTypeEnum> PredefinedType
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
