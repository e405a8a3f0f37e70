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
	/// The IfcSpatialZone extends the spatial structure hierarchy to represent a spatial zone of arbitrary nature.
	/// </para><para>
	/// A spatial zone represents a topologically connected piece of space from an arbitrary perspective. Zones may span whole buildings, storeys or only portions of buildings that can be in more or less independent states. Typical examples would be HVAC zones (an area with the same setting for heating, ventilating and air conditioning), lighting zones (an area with the same setting for lighting) or security zones (an area with the same security setting). Spatial zones also have a geometric representation.
	/// </para><para>
	/// IfcSpatialZone is intended to be assigned to different zoning kinds via IfcRelAssignsToGroup using different subtypes or via IfcPropertySet. IfcRelAssignsToGroup would use a subtype of IfcGroup as relating object.
	/// </para><para>
	/// IfcSpatialZone is subtype of :
	/// </para><para>
	/// -	IfcSpatialElement - meaning that the spatial zone is part of the spatial structure hierarchy.
	/// </para><para>
	/// NOTE 1	This allows that the spatial zone is divided and indirectly associated to the space entity being covered by the zone.
	/// </para><para>
	/// NOTE 2	This is different compared to the general group concept.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpatialZone : IfcSpatialElement
	{
		#region Fields

		private System.Nullable<IfcSpatialZoneTypeEnum> predefinedType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Predefined generic types for an IfcSpatialZone that are specific to the vocabulary given in this Specification.
		/// </summary>
		public System.Nullable<IfcSpatialZoneTypeEnum> PredefinedType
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
