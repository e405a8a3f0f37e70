namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// When associated with a vertex, this represents the 2D coordinates of the vertex when mapped onto planar surface.
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTextureMap2X3 : IfcTextureCoordinate2X3
    {
        private IfcCollection<IfcVertexBasedTextureMap2X3> textureMaps;

        /// <summary>
        /// The 2-dimensional position on the texture surface.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcVertexBasedTextureMap2X3))]
        public IfcCollection<IfcVertexBasedTextureMap2X3> TextureMaps
        {
            get
            {
                return this.textureMaps;
            }

            set
            {
                textureMaps = value;
            }
        }
    }
}
