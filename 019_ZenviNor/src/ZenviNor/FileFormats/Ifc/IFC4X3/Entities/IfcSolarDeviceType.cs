using System;
using System.CodeDom.Compiler;
using System.Linq;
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
	/// NOTE The instance attributes PredefinedType, since IFC2X4.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSolarDeviceType : IfcEnergyConversionDeviceType
	{
		#region Fields

		private System.Nullable<IfcSolarDeviceTypeEnum> predefinedType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Identifies the predefined types of an solar device element from which the type required may be set.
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
