using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// [5.2/23]
	/// 
	/// An IfcMaterial is a keyword (name) which identifies a certain material. Its name may overrule the Name attribute of IfcProduct (for example by 'generic steel'). Attributes except the name are optional, see use definitions.
	/// 
	/// For identification of a material (of substance), not a material layer or material profile
	/// For material definition by name only, without physical or thermal properties
	/// To be utilized for any tagging purposes, or to be related to other concepts, like costs
	/// To be utilized in case a material definition representation is assigned (IfcMaterialDefinitionRepresentation), e.g. used to override the corresponding product's representation
	/// Material names should normally be unique within one model (that is why they are represented by an entity and not by a string identifier).
	/// 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterial4 : IfcMaterialDefinition4
	{
		IfcLabel4 _Name;
		/// <summary>
		/// The textual name of the material. If the IfcSurfaceStyle.Name attribute is used to invoke
		/// a specific surface presentation from an IfcSurfaceStyle, then Name attribute shall be given
		/// the attribute value of IfcSurfaceStyle.Name in line with the methodology defined for
		/// presentation control.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLabel4 Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		IfcText4 _Description;
		/// <summary>
		/// Description of the material in addition to its name. This may contain further textual information on the material (free text). It may also be used to provide a verbose name when the short name alone is insufficient for a specific identification.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcText4 Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		IfcLabel4 _Category;
		/// <summary>
		/// Term that indicates a material terminology system an user-defined classification of that material
		/// </summary>
		/// <remarks>
		/// NOTE:
		/// Structural materials, for example, may be classified by "steel" or "concrete" whereas insulation materials may be classified by "rockwool" or "fiberglass".
		/// </remarks>
		[EntityAttributeAttribute]
		public IfcLabel4 Category
		{
			get { return _Category; }
			set { _Category = value; }
		}
		
		
		/* INV */
		private bool valRepRepresentedMaterial(IfcMaterialDefinitionRepresentation4 o) {
			return (o.RepresentedMaterial != null && o.RepresentedMaterial.Equals(this));
		}
		private bool valRelMaterialDefinitionsRelatedMaterials(IfcMaterialRelationship4 o) {
			return (o.RelatedMaterials != null && o.RelatedMaterials.Contains(this));
		}
		private bool valRelMaterialDefinitionsRelatingMaterial(IfcMaterialRelationship4 o) {
			return (o.RelatingMaterial != null && o.RelatingMaterial.Equals(this));
		}
		
		
	}
	
}
