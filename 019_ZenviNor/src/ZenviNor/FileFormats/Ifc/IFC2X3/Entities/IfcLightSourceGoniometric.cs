using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightSourceGoniometric.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLightSourceGoniometric (supertypes: IfcLightSource)</i>
	/// Position: The defining position of the light source. 
	/// ColourAppearance: The apparent color of the emitting body. This shall not be null for a real light.
	/// ColourTemperature: The color of a blackbody source at the specified temperature in K, defining the intrinsic color of a white light source
	/// LuminousFlux: The total luminous flux of this source. 
	/// LightEmissionSource: Enumerated data for the emission source, eg (Halogen, Fluorescent etc.) 
	/// LightDistributionDataSource: Selection for the calculated distribution source either IfcLightIntensityDistribution or IfcExternalReference (http://members.iesna.org/iestandards/IES_LM_79_08_Electronic_Files/IES_File_Format.htm)
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightSourceGoniometric2X3 : IfcLightSource2X3
	{
		#region Fields
		private IfcAxis2Placement3D2X3 position;
		private IfcColourRgb2X3 colourAppearance;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcThermodynamicTemperatureMeasure2X3 colourTemperature;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLuminousFluxMeasure2X3 luminousFlux;
		private Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightEmissionSourceEnum2X3> lightEmissionSource;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightDistributionDataSourceSelect2X3 lightDistributionDataSource;
		#endregion
		[EntityAttribute]
		public IfcAxis2Placement3D2X3 Position { get { return this.position; } set { this.position = value; } }
		[EntityAttribute]
		public IfcColourRgb2X3 ColourAppearance { get { return this.colourAppearance; } set { this.colourAppearance = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcThermodynamicTemperatureMeasure2X3 ColourTemperature { get { return this.colourTemperature; } set { this.colourTemperature = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLuminousFluxMeasure2X3 LuminousFlux { get { return this.luminousFlux; } set { this.luminousFlux = value; } }
		[EntityAttribute]
		public Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightEmissionSourceEnum2X3> LightEmissionSource { get { return this.lightEmissionSource; } set { this.lightEmissionSource = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightDistributionDataSourceSelect2X3 LightDistributionDataSource { get { return this.lightDistributionDataSource; } set { this.lightDistributionDataSource = value; } }
	}
}
