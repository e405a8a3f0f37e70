using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcCompositeCurveSegment2X3 : IfcGeometricRepresentationItem2X3,
        ISourced, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        //privates
        private IfcTransitionCode2X3? transition;
        private bool sameSense;
        private IfcCurve2X3 parentCurve;

        //public properties

        //18.4  Subtype of: IfcGeometricRepresentationItem

        [EntityAttribute]
        public IfcTransitionCode2X3? Transition
        {
            get { return transition; }
            set { transition = value; }
        }	//IfcTransitionCode2X3

        [EntityAttribute]
        public bool SameSense
        {
            get { return sameSense; }
            set { sameSense = value; }
        }	//BOOLEAN

        [EntityAttribute]
        public IfcCurve2X3 ParentCurve
        {
            get { return parentCurve; }
            set { parentCurve = value; }
        }	//IfcCurve2X3


        //derived

        ICurve ISourced.GetSource()
        {
            return ParentCurve;
        }
    }
}
