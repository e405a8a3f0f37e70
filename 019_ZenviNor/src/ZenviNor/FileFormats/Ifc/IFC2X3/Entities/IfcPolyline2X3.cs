using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPolyline2X3 : IfcBoundedCurve2X3, IIfcCollectionHolder3, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcCartesianPoint2X3> fylu;
        IfcCollection<IValueSeries> IIfcCollectionHolder3.GetItems() { return this.Points.Select<IValueSeries>(point => point); }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCartesianPoint2X3))]
        public IfcCollection<IfcCartesianPoint2X3> Points { get { return this.fylu; } set { this.fylu = value; } }
    }
}
