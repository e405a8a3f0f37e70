namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The texture coordinates associated with the vertices making up an item  of geometry.
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcTextureCoordinate2X3 : IfcEntityBase
    {
        private bool IsTextureCoordinatesOf(IfcAnnotationSurface2X3 surface)
        {
            if (surface.TextureCoordinates == null)
                return false;
            return surface.TextureCoordinates.Equals(this);
        }
    }
}
