using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceStyleLighting.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceStyleLighting2X3 : IfcEntityBase
    {
		
		
		private IfcColourRgb2X3 _diffuseTransmissionColour;
		private IfcColourRgb2X3 _diffuseReflectionColour;
		private IfcColourRgb2X3 _transmissionColour;
		private IfcColourRgb2X3 _reflectanceColour;
		
		/// <summary>
		/// Colour of the diffuse light transmission.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourRgb2X3 DiffuseTransmissionColour
		{
            get
			{
			    return this._diffuseTransmissionColour; 
			}
            set
			{
			    this._diffuseTransmissionColour = value; 
			}
		}
		
		/// <summary>
		/// Colour of the diffuse light reflection.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourRgb2X3 DiffuseReflectionColour
		{
            get
			{
			    return this._diffuseReflectionColour; 
			}
            set
			{
			    this._diffuseReflectionColour = value; 
			}
		}
		
		/// <summary>
		/// Colour of the light transmitted.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourRgb2X3 TransmissionColour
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
		/// Colour of the light reflectance.
		/// </summary>
		
        [EntityAttribute]
		public IfcColourRgb2X3 ReflectanceColour
		{
            get
			{
			    return this._reflectanceColour; 
			}
            set
			{
			    this._reflectanceColour = value; 
			}
		}
	}
}
