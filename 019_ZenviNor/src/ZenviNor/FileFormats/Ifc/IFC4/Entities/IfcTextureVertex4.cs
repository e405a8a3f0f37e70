namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTextureVertex4 : IfcPresentationItem4
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4> coordinates;
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4> Coordinates
        {
            get
            {
                return this.coordinates;
            }
            set
            {
                this.coordinates = value;
            }
        }
    }
}
