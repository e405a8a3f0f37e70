using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGeneralMaterialProperties

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeneralMaterialProperties : IfcMaterialProperties
	{
#region Private Methods

#endregion
#region Private Fields
		private IfcMolecularWeightMeasure molecularWeight;//0
		private IfcNormalisedRatioMeasure porosity;//1
		private IfcMassDensityMeasure massDensity;//2
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcMolecularWeightMeasure MolecularWeight
		{
			get
			{
				return molecularWeight;
			}
			set
			{
				molecularWeight = value;
			}
		}

		[Order( 1 )]
		public IfcNormalisedRatioMeasure Porosity
		{
			get
			{
				return porosity;
			}
			set
			{
				porosity = value;
			}
		}

		[Order( 2 )]
		public IfcMassDensityMeasure MassDensity
		{
			get
			{
				return massDensity;
			}
			set
			{
				massDensity = value;
			}
		}

#endregion

	}
}
