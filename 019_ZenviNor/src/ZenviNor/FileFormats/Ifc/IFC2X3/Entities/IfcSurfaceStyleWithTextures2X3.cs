using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceStyleWithTextures.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceStyleWithTextures2X3 : IfcEntityBase
    {
		private IfcCollection<IfcSurfaceTexture2X3> _textures;
		
		/// <summary>
		/// The set of textures available to be reference for parameterization.
		/// </summary>
		
        [EntityAttribute]
		[TypeReference(TargetType = typeof(IfcSurfaceTexture2X3))]
		public IfcCollection<IfcSurfaceTexture2X3> Textures
		{
            get
			{
			    return this._textures; 
			}
            set
			{
			    this._textures = value; 
			}
		}
	}
}
