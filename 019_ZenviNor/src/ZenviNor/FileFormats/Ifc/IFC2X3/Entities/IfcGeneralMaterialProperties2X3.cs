using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// The IfcGeneralMaterialProperties defines a set of general properties which are common to all types of material.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// IfcGeneralMaterialProperties is a predefined property set. While some of the attributes of the property set are mapped to specific concepts which can then be used by application 
	/// software to provide special options for the user, other attributes are just providing information about the material which is displayed through the user interface.
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeneralMaterialProperties2X3 : IfcMaterialProperties2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// Specific value that describes the weight per quantity of a material in the form of a molecule ("units: g.mol-1“).
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Specific value that describes the weight per quantity of a material in the form of a molecule ("units: g.mol-1“).
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcMolecularWeightMeasure2X3 MolecularWeight
		{
			get
			{
				return this.molecularWeight;
			}

			set
			{
				this.molecularWeight = value;
			}
		}
		/// <summary>
		/// <para>
		/// Decimal fraction of the volume that is made up by pores or voids (0.0 – 1.0), not dimensional, used for dense aggregates, natural stone, bricks, concrete, soil media, etc. Simplified definition: The void volume belonging to the open pores (i.e. fully rinsable) divided by the total volume.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Decimal fraction of the volume that is made up by pores or voids (0.0 – 1.0), not dimensional, used for dense aggregates, natural stone, bricks, concrete, soil media, etc. Simplified definition: The void volume belonging to the open pores (i.e. fully rinsable) divided by the total volume.
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcNormalisedRatioMeasure2X3 Porosity
		{
			get
			{
				return this.porosity;
			}

			set
			{
				this.porosity = value;
			}
		}
		/// <summary>
		/// <para>
		/// Specific value that describes the amount of weight a material per unity of volume (“mass/volume“; “kilograms per meter cubed“; "kg/m3“).
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Specific value that describes the amount of weight a material per unity of volume (“mass/volume“; “kilograms per meter cubed“; "kg/m3“).
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcMassDensityMeasure2X3 MassDensity
		{
			get
			{
				return this.massDensity;
			}

			set
			{
				this.massDensity = value;
			}
		}
		#endregion

		private Types.IfcMolecularWeightMeasure2X3 molecularWeight;
		private Types.IfcNormalisedRatioMeasure2X3 porosity;
		private Types.IfcMassDensityMeasure2X3 massDensity;
	}
}
