namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcRectangleHollowProfileDef
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRectangleHollowProfileDef4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRectangleProfileDef4
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 wallThickness;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 innerFilletRadius;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 outerFilletRadius;
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 WallThickness {
            get {
                return this.wallThickness;
            }
            set {
                this.wallThickness = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 InnerFilletRadius {
            get {
                return this.innerFilletRadius;
            }
            set {
                this.innerFilletRadius = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 OuterFilletRadius {
            get {
                return this.outerFilletRadius;
            }
            set {
                this.outerFilletRadius = value;
            }
        }
    }
}
