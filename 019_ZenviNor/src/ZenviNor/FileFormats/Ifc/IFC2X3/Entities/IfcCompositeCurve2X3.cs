using System.Linq;
using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcCompositeCurve2X3 : IfcBoundedCurve2X3,
        IChildCollection, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        //privates
        private IfcCollection<IfcCompositeCurveSegment2X3> segments;
        private bool? selfIntersect;

        //public properties

        //18.3  Subtype of: IfcBoundedCurve

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCompositeCurveSegment2X3))]
        public IfcCollection<IfcCompositeCurveSegment2X3> Segments
        {
            get { return segments; }
            set { segments = value; }
        }	//LIST OF IfcCompositeCurveSegment2X3

        [EntityAttribute]
        public bool? SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }	//OPTIONAL LOGICAL


        //derived

        IfcCollection<ISourced> IChildCollection.GetChildren()
        {
            return Segments.Select(item => (ISourced)item);
        }
    }
}
