namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcRectangularPyramid
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRectangularPyramid4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCsgPrimitive3D4, IIfcEntity, IDrawingEntity, IIfcProfileEntity, IIfcEntityWithRepresentation, IIfcGeometryEntity, IIfcRepresentable
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 xLength;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 yLength;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 height;
        
        double IIfcProfileEntity.GetProfileWidth()
        {
            return this.XLength.Value.Value;
        }
        
        double IIfcProfileEntity.GetProfileHeight()
        {
            return this.YLength.Value.Value;
        }
        
        double IIfcProfileEntity.GetProfileDepth()
        {
            return this.Height.Value.Value;
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 XLength
        {
            get
            {
                return this.xLength;
            }
            set
            {
                this.xLength = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 YLength
        {
            get
            {
                return this.yLength;
            }
            set
            {
                this.yLength = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }
    }
}
