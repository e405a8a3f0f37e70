namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcToroidalSurface4 : IfcElementarySurface4
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 majorRadius;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 minorRadius;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 MajorRadius
        {
            get
            {
                return this.majorRadius;
            }
            set
            {
                this.majorRadius = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 MinorRadius
        {
            get
            {
                return this.minorRadius;
            }
            set
            {
                this.minorRadius = value;
            }
        }
    }
}
