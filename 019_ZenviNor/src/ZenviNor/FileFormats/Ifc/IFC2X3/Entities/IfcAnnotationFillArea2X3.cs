namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcAnnotationFillArea2X3 : IfcGeometricRepresentationItem2X3
    {
        
        private IfcCurve2X3 outerBoundary;
        
        private IfcCollection<IfcCurve2X3> innerBoundaries;
        
        [EntityAttribute()]
        public IfcCurve2X3 OuterBoundary
        {
            get
            {
                return this.outerBoundary;
            }
            set
            {
                this.outerBoundary = value;
            }
        }
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcCurve2X3))]
        public IfcCollection<IfcCurve2X3> InnerBoundaries
        {
            get
            {
                return this.innerBoundaries;
            }
            set
            {
                this.innerBoundaries = value;
            }
        }
    }
}
