using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An IfcMaterialLayer is associated to an IfcMaterial and defines layer specific attributes such as thickness,
	/// reference height and height, and a flag for ventilated layers. The layer attributes are used in layer sets
	/// (See IfcMaterialLayerSet) and layer set usage (See: IfcMaterialLayerSetUsage).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialLayer4 : IfcMaterialDefinition4
	{
		IfcMaterial4 _Material;
		/// <summary>
		/// The material providing the basis for this layer.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcMaterial4 Material
		{
			get { return _Material; }
			set { _Material = value; }
		}
		IfcNonNegativeLengthMeasure4 _LayerThickness;
		/// <summary>
		/// Measure value, that defines the thickness of this material layer within the layer set.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcNonNegativeLengthMeasure4 LayerThickness
		{
			get { return _LayerThickness; }
			set { _LayerThickness = value; }
		}
		IfcLogical4 _IsVentilated;
		/// <summary>
		/// True if the material layer was ventilated, false it was solid. In case of false the layer will amend component like insulation will technically act as a vapor barrier, otherwise noticeable diffusion from the flanks has to be considered for proper technical solutions.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLogical4 IsVentilated
		{
			get { return _IsVentilated; }
			set { _IsVentilated = value; }
		}
		IfcLabel4 _Name;
		/// <summary>
		/// Optional name to be given to the material layer. The name might be used to override the name of the associated material.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLabel4 Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		IfcText4 _Description;
		/// <summary>
		/// Optional description to be given to the material layer.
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
		/// Structural material layers, for example, may be classified by "steel" or "concrete" whereas insulation material layers may be classified by "rockwool" or "fiberglass".
		/// </remarks>
		[EntityAttributeAttribute]
		public IfcLabel4 Category
		{
			get { return _Category; }
			set { _Category = value; }
		}
		IfcInteger4 _Priority;
		/// <summary>
		/// The priority of the material layer when layers of connected elements meet. 
		/// </summary>
		[EntityAttributeAttribute]
		public IfcInteger4 Priority
		{
			get { return _Priority; }
			set { _Priority = value; }
		}

		/* INV */
		private bool valLayerWithoutNegativeThickness(IfcMaterialLayerSet4 o) {
			return o.MaterialLayers.Contains(this);
		}
	}
	
}
