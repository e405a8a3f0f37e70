using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceStyleRendering.  NOTE The default value for the SurfaceColour is taken from the assignment of IfcSurfaceStyleShading, if existing.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceStyleRendering2X3 : IfcSurfaceStyleShading2X3
    {
		
		
		private IfcNormalisedRatioMeasure2X3 _transparency;
		private IfcColourOrFactor2X3 _diffuseColour;
		private IfcColourOrFactor2X3 _transmissionColour;
		private IfcColourOrFactor2X3 _diffTransColour;
		private IfcColourOrFactor2X3 _reflectionColour;
		private IfcColourOrFactor2X3 _specularColour;
		private IfcSpecularHighlightSelect2X3 _specularHighlight;
		private IfcReflectanceMethodEnum2X3? _reflectanceMethod;
		
		/// <summary>
		/// Transmission of light, defined for application on curve and surface colours, i.e.  when curve or surface colours overrides the SurfaceColour attribute.
		/// </summary>
		
        [EntityAttribute]
		public IfcNormalisedRatioMeasure2X3 Transparency
		{
            get
			{
			    return this._transparency; 
			}
            set
			{
			    this._transparency = value; 
			}
		}
		
		/// <summary>
		/// Colour of diffusely reflected light.  NOTE The default value for the DiffuseColour is 1.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourOrFactor2X3 DiffuseColour
		{
            get
			{
			    return this._diffuseColour; 
			}
            set
			{
			    this._diffuseColour = value; 
			}
		}
		
		/// <summary>
		/// Colour of directed transmitted light.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourOrFactor2X3 TransmissionColour
		{
            get
			{
			    return this._transmissionColour; 
			}
            set
			{
			    this._transmissionColour = value; 
			}
		}
		
		/// <summary>
		/// Colour of diffuse transmitted light.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourOrFactor2X3 DiffuseTransmissionColour
		{
            get
			{
			    return this._diffTransColour; 
			}
            set
			{
			    this._diffTransColour = value; 
			}
		}
		
		/// <summary>
		/// Colour of directed reflected light
		/// </summary>
		
        [EntityAttribute]
		public IfcColourOrFactor2X3 ReflectionColour
		{
            get
			{
			    return this._reflectionColour; 
			}
            set
			{
			    this._reflectionColour = value; 
			}
		}
		
		/// <summary>
		/// Colour of specularly reflected light.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourOrFactor2X3 SpecularColour
		{
            get
			{
			    return this._specularColour; 
			}
            set
			{
			    this._specularColour = value; 
			}
		}
		
		/// <summary>
		/// Control of the specular highlight, either specified as an exponent value or as a surface texture  NOTE The specular exponent value (should be in the range from 0.0 to 128) normally in Phong shading is set by default to 128.
		/// </summary>
		
        [EntityAttribute]
		public IfcSpecularHighlightSelect2X3 SpecularHighlight
		{
            get
			{
			    return this._specularHighlight; 
			}
            set
			{
			    this._specularHighlight = value; 
			}
		}
		
		/// <summary>
		/// Defines the intended anisotropic (i.e. directionally dependent) reflectance model for calculation of the highlights, i.e. the model used for lighting and shading computations.
		/// </summary>
		
        [EntityAttribute]
		public IfcReflectanceMethodEnum2X3? ReflectanceMethod
		{
            get
			{
			    return this._reflectanceMethod; 
			}
            set
			{
			    this._reflectanceMethod = value; 
			}
		}
	}
}
