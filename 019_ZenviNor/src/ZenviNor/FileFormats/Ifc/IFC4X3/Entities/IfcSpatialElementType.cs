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
	/// The IfcSpatialElementType defines a common characteristic set (PropertySet) that is shared by objects of type IfcSpatialElement. This enables the description of individual spatial elements with different names but identical properties. Examples are typical office rooms or toilets.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpatialElementType : IfcTypeProduct
	{
		#region Fields

		private IfcLabel elementType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Defines the predefined spatial structure type or any user defined usage for the defined SpatialElement. For IFC2x3 the value of IfcSpaceTypeEnum has been moved to the IfcSpaceType. If for a IfcSpace the attribute ElementType is used the valid range is given by IfcSpaceOccupancyEnum.
		/// </summary>
		public IfcLabel ElementType
		{
			get { return elementType; }
			set
			{
				elementType = value;
			}
		}

		#endregion Properties
	}
}
