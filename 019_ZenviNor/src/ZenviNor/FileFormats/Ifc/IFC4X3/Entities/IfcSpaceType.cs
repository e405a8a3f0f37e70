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
	/// The IfcSpaceType defines a common characteristic set (PropertySet) that is shared by objects of type IfcSpace. This enables the description of individual spaces with different names but identical properties. Examples are typical office rooms or toilets.
	/// </para><para>
	/// NOTE The instance attributes PredefinedType, LongName have been added with IFC2x4. The legacy ElementType has been renamed to ApplicableOccupancyType since IFC4 in order to be less confusible with the newly provided PredefinedType.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpaceType : IfcSpatialStructureElementType
	{
		#region Fields

		private System.Nullable<IfcSpaceTypeEnum> predefinedType;
		private IfcLabel longName;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Predefined generic types for a space and its structure that are specific to the vocabulary given in the IFC. The attribute, PredefinedType, may be overridden in any IfcSpaceType subtype.
		/// </summary>
		public System.Nullable<IfcSpaceTypeEnum> PredefinedType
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
