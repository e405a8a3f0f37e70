namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcRectangleProfileDef
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRectangleProfileDef4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcParameterizedProfileDef4, IIfcEntity, IDrawingEntity, IRectangleProfileParameters, IIfcCoordinate, IProfileDefinition
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 xDim;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 yDim;
        
        double IRectangleProfileParameters.GetXDimension()
        {
            return this.XDim.Value.Value;
        }
        
        double IRectangleProfileParameters.GetYDimension()
        {
            return this.YDim.Value.Value;
        }
        
        IIfcEntityWrapper IRectangleProfileParameters.GetRepresentation()
        {
            return this.Position;
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 XDim
        {
            get
            {
                return this.xDim;
            }
            set
            {
                this.xDim = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 YDim
        {
            get
            {
                return this.yDim;
            }
            set
            {
                this.yDim = value;
            }
        }
    }
}
