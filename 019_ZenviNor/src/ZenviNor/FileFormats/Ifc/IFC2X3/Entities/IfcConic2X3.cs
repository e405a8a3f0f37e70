using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcConic2X3 : IfcCurve2X3,
        IRangeSpan, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        //privates
        private IfcAxis2Placement2X3 position;

        //public properties

        //13.3.3  Subtype of: IfcCurve

        [EntityAttribute]
        public IfcAxis2Placement2X3 Position
        {
            get { return position; }
            set { position = value; }
        }	//IfcAxis2Placement2X3


        //derived
        double IRangeSpan.GetMinimum()
        {
            return ((IUnitEntity)this.Position.Value).GetUnit().GetCoordinates()[0];
        }

        double IRangeSpan.GetMaximum()
        {
            return ((IUnitEntity)this.Position.Value).GetUnit().GetCoordinates()[1];
        }

        IIfcSelect IRangeSpan.GetChoice()
        {
            return this.Position;
        }
    }
}
