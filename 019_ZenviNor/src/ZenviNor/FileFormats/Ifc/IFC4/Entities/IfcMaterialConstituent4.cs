using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An IfcMaterialConstituent provides information about a part of a composite material set. A constituent
	/// set usually defines a homogeneous mixture of several materials or material constituents (such as rockwool and bitumen emulsion). Constituents may be aggregated in an IfcMaterialConstituentSet.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialConstituent4 : IfcMaterialDefinition4
	{
		IfcLabel4 _Name;
		/// <summary>
		/// The Name of the material constituent. It allows for the identification of the material by a common name (or code) that usually has significance to the engineering use of the product, or it identifies the material (substance) of this constituent. If the IfcSurfaceStyle.Name attribute is used to invoke a specific surface presentation from an IfcSurfaceStyle, then Name attribute shall be given the attribute value of IfcSurfaceStyle.Name in line with the methodology defined for presentation control.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLabel4 Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		IfcText4 _Description;
		/// <summary>
		/// The Description of the material constituent. It allows one to further detail the type of the material or its (manufacturing) use by a name or narrative that is not as significant as the Name attribute.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcText4 Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		IfcMaterial4 _Material;
		/// <summary>
		/// Material that holds for the material constituent.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcMaterial4 Material
		{
			get { return _Material; }
			set { _Material = value; }
		}
		IfcNormalisedRatioMeasure4 _Fraction;
		/// <summary>
		/// An optional value for the fraction of the material constituent in a constituent set defining a homogeneous material mixture. The fraction of all material constituents (in an associated constituent set) typically should sum up to 100% or 1.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcNormalisedRatioMeasure4 Fraction
		{
			get { return _Fraction; }
			set { _Fraction = value; }
		}
		IfcLabel4 _Category;
		/// <summary>
		/// Term, that indicates a material terminology system an user-defined classification of that material constituent
		/// </summary>
		/// <remarks>
		/// NOTE:
		/// Structural material constituents, for example, may be classified by "steel" or "concrete" whereas insulation material constituents may be classified by "rockwool" or "fiberglass".
		/// </remarks>
		[EntityAttributeAttribute]
		public IfcLabel4 Category
		{
			get { return _Category; }
			set { _Category = value; }
		}

		/* INV */
		private bool valUniqueConstituentForMaterial(IfcMaterialConstituentSet4 o) {
			return o.MaterialConstituents.Equals(this);
		}
		
	}
	
}
