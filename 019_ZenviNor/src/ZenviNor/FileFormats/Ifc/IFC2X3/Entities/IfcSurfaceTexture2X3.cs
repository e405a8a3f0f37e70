using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines a base IfcSurfaceTexture entity.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSurfaceTexture2X3 : IfcEntityBase
    {
		
		
		private bool _repeatS;
		private bool _repeatT;
		private IfcSurfaceTextureEnum2X3? _textureType;
		private IfcCartesianTransformationOperator2D2X3 _textureTransform;
		
		/// <summary>
		/// True, if the texture S coordinate is repeat.
		/// </summary>
		
        [EntityAttribute]
		public bool RepeatS
		{
            get
			{
			    return this._repeatS; 
			}
            set
			{
			    this._repeatS = value; 
			}
		}
		
		/// <summary>
		/// True, if the texture T coordinate is repeat
		/// </summary>
		
        [EntityAttribute]
		public bool RepeatT
		{
            get
			{
			    return this._repeatT; 
			}
            set
			{
			    this._repeatT = value; 
			}
		}
		
		/// <summary>
		/// Specifies whether the texture is created by Pixels, Mappings or Parameters. This is to distinguish if the texture size is relative (Mapping), absolute (Pixels), or generic (Parameter).
		/// </summary>
		
        [EntityAttribute]
		public IfcSurfaceTextureEnum2X3? TextureType
		{
            get
			{
			    return this._textureType; 
			}
            set
			{
			    this._textureType = value; 
			}
		}
		
		/// <summary>
		/// A transformation applied to the texture coordinates before using them to look up the texture. This shall be a mapping of the unit square into the unit square because the application of the texture coordinate transformation shall not change the intersection points on the IfcGeometricRepresentationItem. The texture transformation can be used to mirror, rotate, scale, and translate the texture. The texture coordinates after applying the transformation operator are used to look-up the texture color.
		/// </summary>
		
        [EntityAttribute]
		public IfcCartesianTransformationOperator2D2X3 TextureTransform
		{
            get
			{
			    return this._textureTransform; 
			}
            set
			{
			    this._textureTransform = value; 
			}
		}
	}
}
