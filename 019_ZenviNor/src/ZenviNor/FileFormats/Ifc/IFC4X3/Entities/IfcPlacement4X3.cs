using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPlacement4X3 : IfcGeometricRepresentationItem4X3, IUnitEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcPoint4X3 _location;

        IValueSeries IUnitEntity.GetUnit()
        {
            return (IValueSeries)this.Location;
        }

        /// <summary>Location attribute.</summary>

        [EntityAttribute]
        public IfcPoint4X3 Location
        {
            get { return _location; }
            set { _location = value; }
        }
    }
}
