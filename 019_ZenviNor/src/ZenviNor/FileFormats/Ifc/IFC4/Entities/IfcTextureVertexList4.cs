namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTextureVertexList4 : IfcPresentationItem4
    {
        private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4> texCoordsList;
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4> TexCoordsList
        {
            get
            {
                return this.texCoordsList;
            }
            set
            {
                this.texCoordsList = value;
            }
        }
    }
}
