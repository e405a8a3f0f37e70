using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcConic4 : IfcCurve4, IRangeSpan, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAxis2Placement4 Position{get; set;} 
        double IRangeSpan.GetMinimum() => ((IUnitEntity)this.Position.Value).GetUnit().GetValues()[0];
        double IRangeSpan.GetMaximum() => ((IUnitEntity)this.Position.Value).GetUnit().GetValues()[1];
        IIfcSelect IRangeSpan.GetChoice() => this.Position;
    }
}
