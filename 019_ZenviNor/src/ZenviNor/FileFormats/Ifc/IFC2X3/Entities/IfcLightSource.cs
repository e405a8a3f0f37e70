using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightSource.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>class IfcLightSource (abstract)</i>
	/// Name: String by which this light source is known.
	/// LightColour: The principal color of the light.
	/// AmbientIntensity: The intensity of ambient light.
	/// Intensity: The intensity (value of luminous emittance) of the light at its center. Should be multiplied by the color to yield the full value of the emitted light.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcLightSource2X3 : IfcGeometricRepresentationItem2X3
	{
		#region Fields
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 name;
		private IfcColourRgb2X3 lightColour;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 ambientIntensity;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 intensity;
		#endregion
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Name { get { return this.name; } set { this.name = value; } }
		[EntityAttribute]
		public IfcColourRgb2X3 LightColour { get { return this.lightColour; } set { this.lightColour = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 AmbientIntensity { get { return this.ambientIntensity; } set { this.ambientIntensity = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 Intensity { get { return this.intensity; } set { this.intensity = value; } }
	}
}
