namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTriangulatedFaceSet4 : IfcTessellatedFaceSet4
    {
        private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4> normals;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 closed;
        
        private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> coordIndex;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> pnIndex;
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4> Normals
        {
            get
            {
                return this.normals;
            }
            set
            {
                this.normals = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 Closed
        {
            get
            {
                return this.closed;
            }
            set
            {
                this.closed = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> CoordIndex
        {
            get
            {
                return this.coordIndex;
            }
            set
            {
                this.coordIndex = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> PnIndex
        {
            get
            {
                return this.pnIndex;
            }
            set
            {
                this.pnIndex = value;
            }
        }
    }
}
