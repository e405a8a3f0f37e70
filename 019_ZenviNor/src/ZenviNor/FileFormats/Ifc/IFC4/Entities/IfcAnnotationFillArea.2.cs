using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.GenericTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Step.Serialization;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //ENTITY
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAnnotationFillArea : IfcGeometricRepresentationItem
    {

        //ATTRIBUTES
        private IfcCurve _outerBoundary;
        private IfcCollection<IfcCurve> _innerBoundaries;
        [SimpleValue]
        public IfcCurve OuterBoundary { get => _outerBoundary; set => _outerBoundary = value; }
        [SimpleValue]
        [CollectionValue(ItemType = typeof(IfcCurve))]
        public IfcCollection<IfcCurve> InnerBoundaries { get => _innerBoundaries; set => _innerBoundaries = value; }
    }
}
