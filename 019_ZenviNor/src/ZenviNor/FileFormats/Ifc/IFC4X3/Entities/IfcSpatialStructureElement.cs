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
	/// The IfcSpatialStructureElement is a generalization of any structure element used to define a spatial and physical breakdown structure, for example, IfcSite, IfcBuilding, IfcBuildingStorey and IfcSpace. The intention of the spatial hierarchy is to provide a well defined structure for the location and inclusion of building elements, furnishing or other spatial elements. The spatial hierarchy can be used to define a project breakdown structure, where it can be assigned with cost or task information.
	/// </para><para>
	/// Within the hierarchy of spatial structure elements, several levels of decomposition may be defined, allowing the combination of spatial structure elements to any level of aggregation. The IfcSpatialStructureElement can serve as a structuring element, which is an aggregation of spatial structure elements.
	/// </para><para>
	/// The IfcSpatialStructureElement also provides further means to define the type of aggregation by the composition type and to provide elevation information. By remembering the absolute elevation and insertion height of an instance that was placed within one composition context, objects can be placed into a new composition context while retaining its absolute height.
	/// </para><para>
	/// IfcSpatialStructureElement is an abstract supertype of:
	/// </para><para>
	/// -	IfcBuilding, which defines a part of a site, representing the building (of arbitrary nature), or creating other human made structure and occupied by IfcSpace objects. This structure is either based on the element wise decomposition via IfcRelAggreates, or on the spatial hierarchy broken down into IfcBuildingStorey objects.
	/// -	IfcSite, which defines a part of the real estate, used as the spatial enclosing context for buildings and sites.
	/// -	IfcSpace, which defines a part of a spatial structure of arbitrary nature (e.g. a building storey).
	/// </para><para>
	/// A spatial structure element may contain or reference building elements, such as walls, windows and slabs and beams.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpatialStructureElement : IfcSpatialElement
	{
		#region Fields

		private System.Nullable<IfcElementCompositionEnum> compositionType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Denotes the decomposition type of the element into possible aggregated (child) elements (lowest level element), if any. It is used for example during scaling.
		/// </summary>
		public System.Nullable<IfcElementCompositionEnum> CompositionType
		{
			get { return compositionType; }
			set
			{
				compositionType = value;
			}
		}

		#endregion Properties
	}
}
