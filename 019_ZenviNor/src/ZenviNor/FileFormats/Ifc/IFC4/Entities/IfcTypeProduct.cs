using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>The definition of properties, applicable representation(s) and material(s) that are common to all occurrences of objects of that type.</summary>
	/// <remarks>
	///   <para>The occurrences (object instances of the same type) are related to the IfcTypeProduct by the IfcRelDefinesByType relationship. The IfcTypeProduct is used especially to assign representations and materials to the related occurrence objects, as defined by the relationship attributes of IfcRelDefinesByType.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTypeProduct : IfcTypeObject
	{
		private IfcCollection<IfcRepresentationMap> representationMaps;
		private IfcLabel tag;

		/// <summary>The representation maps of the type product. One or more representations may be assigned to an object. IfcRepresentationMaps are defined in terms of the local placement coordinate system of the objects type. This includes representations to be used to visualize the type product.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcRepresentationMap))]
		public IfcCollection<IfcRepresentationMap> RepresentationMaps
		{
			get { return this.representationMaps;}
			set { this.representationMaps = value; }
		}

		/// <summary>An alternative identification of the type product, which can be either the serial number or the tag number of the type product.</summary>
		[IfcProperty]
		public IfcLabel Tag
		{
			get { return this.tag;}
			set { this.tag = value; }
		}
		
		private bool RefersToThisProduct(IfcRelAssignsToProduct relation)
		{
			return (relation.RelatingProduct != null) && relation.RelatingProduct.Equals(this);
		}
	}
	
}
