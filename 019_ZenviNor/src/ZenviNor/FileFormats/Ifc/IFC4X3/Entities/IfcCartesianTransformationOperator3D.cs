using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.System;
using ZenviNor.FileFormats.Ifc.DrawingSettings;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator, IIfcCartesianTransformationOperator3D, IIfcCartesianTransformationOperator, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        private IfcDirection axis3;

        IIfcDirection IIfcCartesianTransformationOperator3D.GetAxis3()
        {
            return Axis3;
        }

        [IfcAttribute]
        public IfcDirection Axis3
        {
            get => axis3;
            set => axis3 = value;
        }
    }
}
