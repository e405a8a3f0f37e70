namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcRectangularTrimmedSurface
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRectangularTrimmedSurface4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoundedSurface4
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurface4 basisSurface;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 u1;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 v1;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 u2;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 v2;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 usense;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 vsense;
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurface4 BasisSurface
        {
            get
            {
                return this.basisSurface;
            }
            set
            {
                this.basisSurface = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 U1
        {
            get
            {
                return this.u1;
            }
            set
            {
                this.u1 = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 V1
        {
            get
            {
                return this.v1;
            }
            set
            {
                this.v1 = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 U2
        {
            get
            {
                return this.u2;
            }
            set
            {
                this.u2 = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4 V2
        {
            get
            {
                return this.v2;
            }
            set
            {
                this.v2 = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 Usense
        {
            get
            {
                return this.usense;
            }
            set
            {
                this.usense = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 Vsense
        {
            get
            {
                return this.vsense;
            }
            set
            {
                this.vsense = value;
            }
        }
    }
}
