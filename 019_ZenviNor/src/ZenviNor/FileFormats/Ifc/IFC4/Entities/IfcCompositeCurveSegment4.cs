using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCompositeCurveSegment4 : IfcGeometricRepresentationItem4, ISourced, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        [EntityAttribute]
        public IfcTransitionCode4? Transition{get; set;} 

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 SameSense{get; set;} 

        [EntityAttribute]
        public IfcCurve4 ParentCurve{get; set;} 

        ICurve ISourced.GetSource()
        {
            return this.ParentCurve;
        }
    }
}
