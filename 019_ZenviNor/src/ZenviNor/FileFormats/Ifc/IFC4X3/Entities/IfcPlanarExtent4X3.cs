using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPlanarExtent4X3 : IfcGeometricRepresentationItem4X3, IIfcSizedEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcLengthMeasure4X3 _sizeInX;
        private IfcLengthMeasure4X3 _sizeInY;

        double IIfcSizedEntity.GetWidth()
        {
            return this.SizeInX.Value;
        }

        double IIfcSizedEntity.GetHeight()
        {
            return this.SizeInY.Value;
        }

        /// <summary>SizeInX attribute.</summary>

        [EntityAttribute]
        public IfcLengthMeasure4X3 SizeInX
        {
            get { return _sizeInX; }
            set { _sizeInX = value; }
        }

        /// <summary>SizeInY attribute.</summary>

        [EntityAttribute]
        public IfcLengthMeasure4X3 SizeInY
        {
            get { return _sizeInY; }
            set { _sizeInY = value; }
        }
    }
}
