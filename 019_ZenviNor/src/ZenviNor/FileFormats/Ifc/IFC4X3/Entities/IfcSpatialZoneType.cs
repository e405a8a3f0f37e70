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
	/// The IfcSpatialZoneType defines a common characteristic set (PropertySet) that is shared by objects of type IfcSpatialZone.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpatialZoneType : IfcSpatialElementType
	{
		#region Fields

		private System.Nullable<IfcSpatialZoneTypeEnum> predefinedType;
		private IfcLabel longName;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Predefined generic types for a spatial zone that are specific to the vocabulary given in the Specification.
		/// </summary>
		public System.Nullable<IfcSpatialZoneTypeEnum> PredefinedType
		{
			get { return predefinedType; }
			set
			{
				predefinedType = value;
			}
		}

		/// <summary>
		/// Long description or name, for user recognition purposes.
		/// </summary>
		public IfcLabel LongName
		{
			get { return longName; }
			set
			{
				longName = value;
			}
		}

		#endregion Properties
	}
}
