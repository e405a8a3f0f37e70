namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcAnnotationSurface2X3 : IfcGeometricRepresentationItem2X3
    {
        
        private IfcGeometricRepresentationItem2X3 item;
        
        private IfcTextureCoordinate2X3 textureCoordinates;
        
        [EntityAttribute()]
        public IfcGeometricRepresentationItem2X3 Item
        {
            get
            {
                return this.item;
            }
            set
            {
                this.item = value;
            }
        }
        
        [EntityAttribute()]
        public IfcTextureCoordinate2X3 TextureCoordinates
        {
            get
            {
                return this.textureCoordinates;
            }
            set
            {
                this.textureCoordinates = value;
            }
        }
    }
}
