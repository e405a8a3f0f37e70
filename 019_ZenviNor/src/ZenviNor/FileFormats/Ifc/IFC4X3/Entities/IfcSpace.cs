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
	/// An IfcSpace is a type of spatial structure which is bound (so whose IfcRoot.ObjectType shall be thus derivable) by containing construction elements such as IfcWall or IfcSlab and/or IfcSpaceBoundary and that contains building services elements such as IfcFlowTermianl, or IfcFurnishingElement. The IfcSpace defines by its extents the three-dimensional volume or area in which various aspects of the built environment are contained. Examples for these aspects include sustainability or spatial properties, such as gross floor area or net floor area (NFA).
	/// </para><para>
	/// The IfcSpace is bounded by the supporting construction elements (such as walls and slabs), with the optional ability to further restrict its extents to the interior of those bounding elements, thus allowing a clearer partitioning of spaces which share common bounding elements (such as a floor which is common to two storeys). IfcSpaceBoundary relationships may also provide further information on the connections between spaces and their boundaries.
	/// </para><para>
	/// The default means of defining the extents of an IfcSpace is to use a volumetric IFC model representation. Where this is employed the IfcSpace Body representation shall contain IfcExtrudedAreaSolid, IfcBooleanClippingResult or IfcBooleanResult representation items. The geometric representation of the IfcSpace may also make use of IfcShapeRepresentations of type 'FootPrint' and 'Axis' to define the 2D footprint of the space at floor level and its principal 2D axis respectively.
	/// </para><para>
	/// An IfcSpace fulfills the following roles:
	/// </para><para>
	/// -	Spatial container for other building services elements
	/// </para><para>
	/// -	Physical basis for the definition of sustainability and spatial properties (such as gross floor area or net floor area)
	/// </para><para>
	/// -	Basis for the import and export of space zone boundaries to or from other applications (such as an energy analysis application).
	/// </para><para>
	/// NOTE The PredefinedType attribute has been added with IFC2x4. The .MATERIAL. value has been deprecated and is no longer allowed. The .CORE. value of the IfcSpaceTypeEnum has been deprecated, instead the IfcElementComposition attribute has to be used with the CORE value accordingly.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpace : IfcSpatialStructureElement
	{
		#region Fields

		private System.Nullable<IfcSpaceTypeEnum> predefinedType;
		private IfcLengthMeasure elevationWithFlooring;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Determines whether this space is the relating space of the specified relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsServicingElement(IfcRelCoversSpaces relation)
		{
			if ((relation.RelatingSpace != null)) {
				return relation.RelatingSpace.Equals(this);
			}

			return false;
		}

		/// <summary>
		/// Determines whether this space is the relating space of the specified boundary relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsServicingElement(IfcRelSpaceBoundary relation)
		{
			if ((relation.RelatingSpace != null)) {
				return IfcSpaceBoundarySelect.Equals(relation.RelatingSpace, this);
			}

			return false;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Predefined generic types for an IfcSpace that are specific to the vocabulary given in this Specification. The attribute, PredefinedType, may be overridden in any IfcSpace subtype.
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
		/// Height of the flooring above the reference height of the space (elevation over entire net floor area of space).
		/// </summary>
		public IfcLengthMeasure ElevationWithFlooring
		{
			get { return elevationWithFlooring; }
			set
			{
				elevationWithFlooring = value;
			}
		}

		#endregion Properties
	}
}
