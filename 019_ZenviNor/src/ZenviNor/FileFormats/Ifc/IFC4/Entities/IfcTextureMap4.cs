namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTextureMap4 : IfcTextureCoordinate4
    {
        private IfcCollection<IfcTextureVertex4> vertices;
        
        private IfcFace4 mappedTo;
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcTextureVertex4))]
        public IfcCollection<IfcTextureVertex4> Vertices
        {
            get
            {
                return this.vertices;
            }
            set
            {
                this.vertices = value;
            }
        }
        
        [EntityAttribute]
        public IfcFace4 MappedTo
        {
            get
            {
                return this.mappedTo;
            }
            set
            {
                this.mappedTo = value;
            }
        }
    }
}
